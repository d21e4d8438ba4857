/*
 * Loads square icon textures into NGUI UITextures from network, cache or bundled files, and sizes
 * each texture and widget with udim. LoadIcon caches downloads under persistentDataPath/images.
 * When an optional SHA-1 hex digest is passed, it uses that digest to decide whether the cached
 * file is still current. downloadAndLoadTexture always fetches and saves to a caller-given folder,
 * falling back to persistentDataPath/AssetBundles. loadTextureFromLocal only reads a given file.
 * The loaders are coroutines and must be driven by StartCoroutine.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Security.Cryptography;

using UnityEngine;

public class IconManager : MonoBehaviour
{
	/// <summary>
	/// Icons are 128 by 128 unless setUDim is called before loading.
	/// </summary>
	private uint udim = 128;

	public void setUDim(uint udim)
	{
		this.udim = udim;
	}

	public uint getUDim()
	{
		return udim;
	}

	/// <summary>
	/// Reads the whole file and returns lowercase hex, two digits per byte, so a 20-byte digest
	/// gives 40 characters. A null path returns null.
	/// </summary>
	public static string sha1_file(string filePathname)
	{
		if (filePathname == null) {
			return null;
		}
		byte[] fileBytes = File.ReadAllBytes(filePathname);
		SHA1 sha = new SHA1CryptoServiceProvider();
		byte[] hash = sha.ComputeHash(fileBytes);
		sha.Dispose();
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hash.Length; i++) {
			sb.Append(hash[i].ToString("x2"));
		}
		return sb.ToString();
	}
	/// <summary>
	/// Writes into persistentDataPath/images, creating the folder if needed and overwriting any
	/// file with the same name. Null arguments are only logged.
	/// </summary>
	public void SaveIcon(byte[] image_data, string iconImageName)
	{
		if (image_data == null) {
			Debug.LogWarning("ERR: image_data is null");
			return;
		}
		if (iconImageName == null) {
			Debug.LogWarning("ERR: iconImageName is null");
			return;
		}
		
		string iconImageLocalPath = Application.persistentDataPath + "/images/";
		if (!Directory.Exists(iconImageLocalPath)) {
			Directory.CreateDirectory(iconImageLocalPath);
		}
		string iconImageLocalPathname = iconImageLocalPath + iconImageName;
		Debug.Log("iconImageLocalPathname: |" + iconImageLocalPathname + "|");
		File.WriteAllBytes(iconImageLocalPathname, image_data);
	}

	public IEnumerator LoadIcon(UITexture uiTexture, string iconUrl)
	{
		return LoadIcon(uiTexture, iconUrl, null);
	}
	public IEnumerator LoadIcon(UITexture uiTexture, string iconUrl, string image_sha1)
	{
		if (uiTexture == null) {
			Debug.LogWarning("ERR: uiTexture is null");
			yield break;
		}
		if (iconUrl == null) {
			Debug.LogWarning("ERR: iconUrl is null");
			yield break;
		}
		
		int lastSlashIndex = iconUrl.LastIndexOf('/');
		if (lastSlashIndex == -1) {
			Debug.LogWarning("FATAL: no '/' in iconUrl: |" + iconUrl + "|");
			yield break;
		}
		
		// The cache file name is the URL text after the last '/', so a/b/gear.png is cached as
		// gear.png. URLs that end alike therefore share one cached file.
		string iconImageName = iconUrl.Substring(lastSlashIndex + 1);
		if (iconImageName.Length == 0) {
			Debug.LogWarning("FATAL: iconImageName is Empty: iconUrl: |" + iconUrl + "|");
			yield break;
		}
		
		string iconImageLocalPath = Application.persistentDataPath + "/images/";
		
		if (!Directory.Exists(iconImageLocalPath)) {
			Directory.CreateDirectory(iconImageLocalPath);
		}
		string iconImageLocalPathname = iconImageLocalPath + iconImageName;
		
		bool download = true;
		
		// No cached file means download. A cached file with no expected hash is used as is. With a
		// hash, a mismatch forces a fresh download; the comparison is case-sensitive against
		// lowercase hex.
		if (File.Exists(iconImageLocalPathname)) {
			if (image_sha1 == null) {
				download = false;
			} else {
				string sha1sum = sha1_file(iconImageLocalPathname);
				if (sha1sum != null && sha1sum == image_sha1) {
					download = false;
				} else {
					download = true;
				}
			}
		}
		
		using (WWW www = new WWW(download ? iconUrl : "file://" + iconImageLocalPathname)) {
			yield return www;
			
			if (string.IsNullOrEmpty(www.error)) {
				
				Debug.Log("INFO: download done");
				byte[] bytes = www.bytes;
				
				// Only network results are written back, replacing any stale copy.
				if (download) {
					File.WriteAllBytes(iconImageLocalPathname, bytes);
				}
				
				int idim = (int)udim;
				// LoadImage resizes the texture to the image's own size. The widget, however, is
				// still set to udim on each side.
				Texture2D texture = new Texture2D(idim, idim);
				texture.LoadImage(bytes);
				texture.filterMode = FilterMode.Trilinear;

				uiTexture.mainTexture = texture;
				uiTexture.width = idim;
				uiTexture.height = idim;
				
			} else {
				
				// If either the network or the cache read fails, the same file name is tried in
				// StreamingAssets/part_images. That copy is not written to the cache.
				Debug.LogWarning("ERR: |" + www.error + "| for url: |" + www.url + "|");
				Debug.LogWarning("INFO: try it in assets");
				
				string assetUrl = "file://" + Application.streamingAssetsPath + "/part_images/" + iconImageName;
				using (WWW wwwAsset = new WWW(assetUrl)) {
					
					yield return wwwAsset;
					
					if (string.IsNullOrEmpty(wwwAsset.error)) {
						Debug.Log("INFO: found it in assets");
						
						byte[] bytes = wwwAsset.bytes;
						
						int idim = (int)udim;
						Texture2D texture = new Texture2D(idim, idim);
						texture.LoadImage(bytes);
						texture.filterMode = FilterMode.Trilinear;

						uiTexture.mainTexture = texture;
						uiTexture.width = idim;
						uiTexture.height = idim;

					} else {
						Debug.LogWarning("ERR: |" + wwwAsset.error + "| for assetUrl: |" + assetUrl + "|");
					} // if (string.IsNullOrEmpty(wwwAsset.error))
				}
			}
		}
	}
	
	/// <summary>
	/// Always downloads, and saves as imageLocalPath/imageName whatever the URL's own file name is.
	/// </summary>
	public IEnumerator downloadAndLoadTexture(
	UITexture uiTexture, string imageUrl, string imageLocalPath, string imageName
	) {
		
		if (string.IsNullOrEmpty(imageUrl)) {
			Debug.LogWarning("FATAL: imageUrl is null or empty");
			yield break;
		}
		
		if (string.IsNullOrEmpty(imageName)) {
			Debug.LogWarning("FATAL: imageName is null or empty");
			yield break;
		}
		if (string.IsNullOrEmpty(imageLocalPath)) {
			Debug.LogWarning("FATAL: imageLocalPath is null or empty");
			yield break;
		}
		
		if (!Directory.Exists(imageLocalPath)) {
			Directory.CreateDirectory(imageLocalPath);
		}
		
		string imageLocalPathname = String.Format("{0}/{1}", imageLocalPath, imageName);
		
		using (WWW www = new WWW (imageUrl)) {
				// Wait for download to complete
			yield return www;
			
			if (string.IsNullOrEmpty(www.error)) {
				byte[] bytes = www.bytes;
				
				File.WriteAllBytes(imageLocalPathname, bytes);
				
				int idim = (int)udim;
				Texture2D texture = new Texture2D(idim, idim);
				texture.LoadImage(bytes);
				texture.filterMode = FilterMode.Trilinear;

				uiTexture.mainTexture = texture;
				uiTexture.width = idim;
				uiTexture.height = idim;
				
			} else {
				Debug.LogWarning("ERR: |" + www.error + "| for url: |" + imageUrl + "|");
				
				int lastSlashIndex = imageUrl.LastIndexOf('/');
				if (lastSlashIndex == -1) {
					Debug.LogWarning("FATAL: no '/' in imageUrl: |" + imageUrl + "|");
					yield break;
				}
				
				// The fallback looks up the URL's final segment in persistentDataPath/AssetBundles
				// and copies what it finds to imageLocalPathname.
				string nameOnly = imageUrl.Substring(lastSlashIndex + 1);
				if (nameOnly.Length == 0) {
					Debug.LogWarning("FATAL: iconImageName is Empty: imageUrl: |" + imageUrl + "|");
					yield break;
				}
				string fileUrl = "file://" + Application.persistentDataPath + "/AssetBundles/" + nameOnly;
				using (WWW w = new WWW(fileUrl)){
					yield return w;
					if (string.IsNullOrEmpty(w.error)) {
						byte[] bytes = w.bytes;
						File.WriteAllBytes(imageLocalPathname, bytes);
						
						int idim = (int)udim;
						Texture2D texture = new Texture2D(idim, idim);
						texture.LoadImage(bytes);
						texture.filterMode = FilterMode.Trilinear;

						uiTexture.mainTexture = texture;
						uiTexture.width = idim;
						uiTexture.height = idim;

					} else {
						Debug.LogWarning("ERR: |" + w.error + "| for |" + fileUrl + "|");
					} // if (string.IsNullOrEmpty(w.error)) {
				}
			} // if (string.IsNullOrEmpty(www.error)) {
		}
	}
	public IEnumerator loadTextureFromLocal(UITexture uiTexture, string imageLocalPathname)
	{
		if (string.IsNullOrEmpty(imageLocalPathname)) {
			Debug.LogWarning("FATAL: imageLocalPathname is null or empty");
			yield break;
		}
		string imageLocalFileUrl = "file://" + imageLocalPathname;
		WWW www = new WWW(imageLocalFileUrl);
		
		yield return www;
		
		if (string.IsNullOrEmpty(www.error)) {
			// Uses the texture decoded by WWW at the image's own size; udim sets only the widget
			// size here.
			Texture2D texture2D = www.texture;
			
			uiTexture.mainTexture = texture2D;
			
			int idim = (int)udim;
			uiTexture.width = idim;
			uiTexture.height = idim;
			
		} else {
			
			Debug.LogWarning("ERR: |" + www.error + "| for url: |" + imageLocalFileUrl + "|");
		}
		www.Dispose();
	}
}
