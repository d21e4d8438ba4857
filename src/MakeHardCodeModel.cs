/*
 * Downloads a fixed list of PNG images one at a time when the component starts, and saves each one
 * under Application.dataPath. Each file is named by the part of its address after the last slash.
 * Start fills a static 94-slot array, then walks it in index order, waiting for each WWW request
 * to finish before starting the next. Unset slots are skipped, and failed or empty downloads are
 * logged and skipped. Every other download creates or overwrites a file of that name, so entries
 * that share a name end with the last successful copy.
 */
using UnityEngine;
using System.Collections;

public class MakeHardCodeModel : MonoBehaviour {
	/// <summary>
	/// Holds indices 0 to 93. A slot that is never assigned below stays null.
	/// </summary>
	static string[] urls = new string[94];
	// Use this for initialization
	public IEnumerator Start () {
		urls [0] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422364965.png";
		
		// Blank lines split the entries into groups. The last entry of this group, urls[4], names
		// a file that also ends 18 of the 21 groups from here on.
		urls [1] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422353968.png";
		urls [2] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422353990.png";
		urls [3] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354011.png";
		urls [4] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		// This group and the next end with their own files rather than the file shared with
		// urls[4].
		urls [5] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422543167.png";
		urls [6] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422543186.png";
		urls [7] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422543241.png";
		
		urls [8] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422546654.png";
		urls [9] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422546689.png";
		urls [10] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422546718.png";
		urls [11] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422546999.png";
		urls [12] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422547032.png";
		
		urls [13] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761624.png";
		urls [14] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761642.png";
		urls [15] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761661.png";
		// Same file as urls[4], so it is fetched again and written over the same path. That file
		// appears 18 times in the array, so it is downloaded up to 18 times.
		urls [16] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		urls [17] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761150.png";
		urls [18] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761167.png";
		urls [19] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761239.png";
		urls [20] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761258.png";
		urls [21] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		urls [22] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761081.png";
		urls [23] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		// urls[24] stands alone. urls[25] is never assigned, so it stays null and the loop skips
		// it, which leaves 93 downloads.
		urls [24] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761352.png";
		
		
		
		urls [26] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761373.png";
		urls [27] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761391.png";
		urls [28] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		urls [29] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761708.png";
		urls [30] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761728.png";
		urls [31] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761746.png";
		urls [32] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		urls [33] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761773.png";
		urls [34] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761788.png";
		urls [35] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423847207.png";
		urls [36] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		urls [37] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761012.png";
		urls [38] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761030.png";
		urls [39] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1423761052.png";
		urls [40] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		urls [41] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1424775491.png";
		urls [42] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1424775474.png";
		urls [43] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1424775453.png";
		urls [44] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1424775425.png";
		urls [45] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1424775388.png";
		urls [46] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		urls [47] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428671556.png";
		urls [48] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428671627.png";
		urls [49] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428671650.png";
		urls [50] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428671692.png";
		urls [51] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428671752.png";
		urls [52] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		urls [53] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428673668.png";
		urls [54] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428673691.png";
		urls [55] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		urls [56] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428674248.png";
		urls [57] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428674265.png";
		urls [58] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428674292.png";
		urls [59] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428674318.png";
		urls [60] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428674339.png";
		urls [61] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		urls [62] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428675178.png";
		urls [63] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428675204.png";
		urls [64] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428675231.png";
		urls [65] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428675254.png";
		urls [66] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428675284.png";
		urls [67] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428675305.png";
		urls [68] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		urls [69] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428676166.png";
		urls [70] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428676189.png";
		urls [71] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428676216.png";
		urls [72] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		urls [73] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428677106.png";
		urls [74] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428677127.png";
		urls [75] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428677156.png";
		urls [76] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		urls [77] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428677509.png";
		urls [78] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428677898.png";
		urls [79] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428677918.png";
		urls [80] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		urls [81] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428678535.png";
		urls [82] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428678555.png";
		urls [83] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428678578.png";
		urls [84] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428678612.png";
		urls [85] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428678632.png";
		urls [86] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428678656.png";
		urls [87] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		urls [88] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428679104.png";
		urls [89] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428679126.png";
		urls [90] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428679149.png";
		urls [91] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428679174.png";
		urls [92] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1428679194.png";
		urls [93] = "https://mirilia.com/fileuploader/download/download/?d=0&file=custom/upload/File-1422354038.png";
		
		// Visits all 94 slots in order, and only one request is in flight at a time.
		for (int i=0; i<urls.Length; i++) {
			if (urls [i] == null) {
				continue;
			}
			// The using block disposes each request when its iteration ends, including on the
			// continue after an error.
			using (WWW www = new WWW (urls [i])) {
			
				// Suspends the coroutine until the request finishes, whether it succeeded or
				// failed.
				yield return www;
				
				// The bytes are read before the error check, but they are written only when the
				// error is empty and at least one byte arrived.
				byte[] data = www.bytes;
				// A failed or empty download leaves the file already there as it is.
				if (!string.IsNullOrEmpty (www.error) || data.Length == 0) {
					// The bars around the error and the address make empty or padded values
					// visible in the log.
					Debug.LogWarning ("ERR: |" + www.error + "| for url: |" + urls [i] + "|");
					continue;
				}
				// The query text itself contains slashes, so LastIndexOf('/') finds the one just
				// before the File-….png name and only that name is kept. Path.Combine joins it to
				// the data folder.
				string imagePath = System.IO.Path.Combine (Application.dataPath, urls [i].Substring (urls [i].LastIndexOf ('/') + 1));
				
				// WriteAllBytes creates or replaces the file under Application.dataPath with the
				// downloaded bytes.
				System.IO.File.WriteAllBytes (imagePath, data);
			}
		}
	}
}
