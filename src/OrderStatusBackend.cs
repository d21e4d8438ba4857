/*
 * Fetches the logged-in user's orders from the server and builds one on-screen row per ordered
 * model. It posts the user id and token, decodes the JSON reply into an OrderStatus, then walks
 * its backer, celery and online sections in that order. Each row is a clone of tempItem placed 300
 * units below the previous one. A single running index numbers the rows across all sections. When
 * done, it hides the template and tells OrderStatusManager which row to show.
 */
using UnityEngine;
using System.Collections;


public class OrderStatusBackend : MonoBehaviour
{
	/// <summary>
	/// The row template. Its parent receives every clone, and it is deactivated after the rows are
	/// built.
	/// </summary>
	public GameObject tempItem;
	public GameObject publicMessage; // default shipping description message of backer orders.
	
	private string backerMessage;
	
	public void callToBackEnd() {
		// Runs the request as a coroutine on this component, so the caller returns at once.
		StartCoroutine (runBackEnd ());
	}
	
	public IEnumerator runBackEnd ()
	{
		WWWForm form = new WWWForm();
		
		// The server answers only for the user's id with the access token of their login.
		form.AddField ("user_id", AppRoot.Instance.user.id);
		form.AddField ("access_token", AppRoot.Instance.user.access_token);
		
		
		WWW www = new WWW ("https://mirilia.com/OrderStatus/order_status_ex.php" , form);
		
		// Waits for the request to finish before reading the error or the text.
		yield return www;
		
		// On a network error, a message is shown for 3 seconds and no rows are built.
		if (!string.IsNullOrEmpty (www.error)) {
			UIManager.Instance.DisplayMessage("No Data: "+ www.error, 3);
			yield break;
		}
		
		Debug.LogWarning (www.text);
		
		BackEnd.OrderStatus os;
		os = BackEnd.json_decode (www.text);
		Debug.Log (BackEnd.getLogStr (os));
		
		// for main screen label index = order idx
		int index = 0;
		
		BackEnd.Backer backer = os.backer;
		int orderLengthAsBacker = 0;
		// The message of a user logged in before is not kept.
		backerMessage = null;
		publicMessage.GetComponent<UILabel> ().text = string.Empty;
		if (backer != null)
		{
			if (backer.message != null) {
				backerMessage = backer.message;
			}
			
			orderLengthAsBacker = backer.models.Length;	
			
			for (int i=0; i<orderLengthAsBacker; i++) {
				BackEnd.Model model = backer.models [i];
				
				GameObject item = Instantiate (tempItem) as GameObject;
				item.SetActive (true);
				index++;
				item.name = "" + (index);
				
				
				item.transform.parent = tempItem.transform.parent;
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
				
				int startheight = 90;
				// Rows go down from y = 90: i = 0 gives 90, i = 1 gives -210, and i = 2 gives
				// -510.
				item.transform.localPosition = new Vector3 (0, startheight + -300* i, 0);
				
				OrderStatusView osv = item.GetComponent<OrderStatusView> ();
				osv.setIndex (index);
				
				osv.setBacker(true);
				osv.setCategory(model.category);
				osv.setOrder(backer.backer_number.ToString ());
				osv.setShipping( backer.shipping_country+"Postal Service Priority Mail 2-Day Total Shipping Charges: $"+backer.shipping_amount);
				osv.setBackerID(backer.backer_number.ToString());
				osv.setOrderAddress(model.shipping_address);
				osv.setConfigType("backer");
				osv.setConfigId(model.config_id);
				osv.setProductId(model.product_id);
				osv.setConfigJson(model.config_json);
				osv.setConfigImageGuid(model.config_image_guid);
				
				// Set inside the loop, so the label shows the backer message only when the backer
				// has at least one model.
				publicMessage.GetComponent<UILabel> ().text = backerMessage;
			} 
			
			
		} // if backer
		
				
		int orderLengthAsCelery = 0;
		BackEnd.Celery celery = os.celery;
		if (celery != null)
		{
			orderLengthAsCelery = celery.models.Length;	
			
			for (int i=0; i<orderLengthAsCelery; i++) {
				BackEnd.Model model = celery.models [i];
				
				GameObject item = Instantiate (tempItem) as GameObject;
				item.SetActive (true);
				index++;
				item.name = "" + (index);
				
				item.transform.parent = tempItem.transform.parent;
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
				
				int startheight = 90;
				// Continues below the backer rows. With 2 backer rows, celery i = 0 lands at 90 -
				// 300*2 = -510.
				item.transform.localPosition = new Vector3 (0, startheight + -300* (orderLengthAsBacker + i), 0);
				
				
				OrderStatusView osv = item.GetComponent<OrderStatusView> ();
				osv.setIndex (index);
				
				osv.setBacker(false);
				osv.setCategory(model.category);
				osv.setOrder(celery.order_number.ToString ());
				osv.setShipping( celery.shipping_country0+"Postal Service Priority Mail 2-Day Total Shipping Charges: $"+celery.shipping_amount);
				osv.setBackerID(null); // no backer
				osv.setOrderAddress(model.shipping_address);
				osv.setConfigType("celery");
				osv.setConfigId(model.config_id);
				osv.setProductId(model.product_id);
				osv.setConfigJson(model.config_json);
				osv.setConfigImageGuid(model.config_image_guid);
			}
		} // if celery
		
		BackEnd.Online online = os.online;
		if (online != null)
		{	
			if (online.warning != null) {
				Debug.LogWarning("Online: WARN: |"+online.warning+"|");
			}
			if (online.message != null) {
				Debug.LogWarning("Online: ERR: |"+online.message+"|");
			}
			
			
			// Counts rows across every online order, because i restarts at 0 for each order while
			// the row positions must keep going down.
			int onlineCntIter = 0;
			
			
			for (int orderIdx=0; orderIdx<online.orders.Length; orderIdx++) // order
			{
				
				BackEnd.OnlineOrder order = online.orders [orderIdx];
				
				// handle order
				for (int i=0; i<order.models.Length; i++) // model
				{
					BackEnd.Model model = order.models [i];	
					
					GameObject item = Instantiate (tempItem) as GameObject;
					item.SetActive (true);
					index++;
					item.name = "" + (index);
					
					item.transform.parent = tempItem.transform.parent;
					item.transform.localPosition = Vector3.zero;
					item.transform.localScale = Vector3.one;
					
					int startheight = 90;
					item.transform.localPosition = new Vector3 (0, startheight + -300* (orderLengthAsBacker + orderLengthAsCelery + onlineCntIter), 0);
					
					
					OrderStatusView osv = item.GetComponent<OrderStatusView> ();
					osv.setIndex (index);
					
					osv.setBacker(false);
					osv.setCategory(model.category);
					osv.setOrder(order.order_number.ToString ());
					osv.setShipping( order.shipping_description );
					osv.setBackerID(null); // no backer
					osv.setOrderAddress(order.shipping_address);
					osv.setOrderStatus(order.status);
					
					// The customize child stays visible only for orders whose status is
					// "processing".
					GameObject customize = item.transform.Find("customize").gameObject;
					if (order.status == null || order.status != "processing") {
						customize.SetActive(false);
					}
					
					osv.setConfigType("online");
					osv.setConfigId(model.config_id);
					osv.setProductId(model.product_id);
					
					
					
					osv.setConfigJson(model.config_json);
					osv.setConfigImageGuid(model.config_image_guid);
					
					
					onlineCntIter++;
				} // for model
				
			} // for order
			
			
		} // if online
		
		
		// Hidden after cloning, so only the built rows remain active.
		tempItem.SetActive (false);
		// The first row is shown, as when the order screen starts; a user before may have had more rows.
		UIManager.Instance.orderstatusWindow.GetComponent<OrderStatusManager> ().setDisplayIndex (index > 0 ? 1 : 0);
	} // func
}// class
