/*
 * Shows the tracking state and labels of one order row from the grid under models. Start creates
 * the toast and finds the grid. It then selects row 1, or shows "No Orders" when the grid has only
 * child 0. Each frame, Update refreshes the toast and reads the OrderStatusView at displayIndex.
 * It lights the matching tracking steps and fills the status and number labels. displayIndex is
 * set from outside through setDisplayIndex, or through SelectOrder.
 */
using UnityEngine;
using System.Collections.Generic;

public class OrderStatusManager : MonoBehaviour
{
	
	public GameObject StatusGameObject; // Checker for backer or celery
	public GameObject models; 
	public GameObject idemNumber; // display order numer
	
	
	/// <summary>
	/// setOrderStatus indexes four tracking items and three joints, so these lists need at least
	/// that many entries.
	/// </summary>
	public List<TrackingItem> trackingItems;
	public List<UISprite> joints;
	
	public Color ActiveColor;
	public Color PassiveColor;
	public UIDragScrollView uIDrag;
	
	
	public GameObject MessageGameObject;
	/// <summary>
	/// Created in Start, so DisplayMessage works only after Start has run.
	/// </summary>
	private Toast toast;
	
	private int displayIndex;
	private int selectIndex;
	
	/// <summary>
	/// The first child of models. Its child 0 is not an order row, so rows start at index 1.
	/// </summary>
	private Transform grid;
	
	public void DisplayMessage (string message)
	{
		DisplayMessage (message, 1f);
	}
	
	public void DisplayMessage (string message, float length)
	{
		toast.displayMessage (message, length);
	}
	
	
	public void setDisplayIndex (int displayIndex)
	{
		this.displayIndex = displayIndex;
	}
	
	public int getDisplayIndex ()
	{
		return displayIndex;
	}
	
	public void setSelectIndex (int selectIndex)
	{
		this.selectIndex = selectIndex;
	}
	
	public int getSelectIndex ()
	{
		return selectIndex;
	}
	
	/// <summary>
	/// Sets displayIndex before its checks, so Update shows the chosen row even when the method
	/// returns early.
	/// </summary>
	public void SelectOrder (int index) // int starts at 1
	{
		if (index < 1) {
			Debug.LogWarning ("FATAL: index must be positive");
			return;
		}
		
		toast.clearMessage ();
		displayIndex = index;
		GameObject g = grid.GetChild (index).gameObject;
		
		
		OrderStatusView osv = g.GetComponent<OrderStatusView> ();
		
		
		string configType = osv.getConfigType ();
		// Online orders that are not "processing" are left without the customization message.
		if (configType == "online" && osv.getOrderStatus () != "processing") {
			return;
		}
		
		if (osv.getConfigJson() == null ) {
			DisplayMessage ("Not Customized Yet", 3f); // unlikely
		}
	}
	
	// Use this for initialization
	public void Start ()
	{
		toast = new Toast (MessageGameObject);
		
		grid = models.transform.GetChild (0).transform;
		// More than one child means at least one row besides child 0.
		if (grid.childCount > 1) {
			SelectOrder (1);
		} else {
			DisplayMessage("No Orders", 0);
		}
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if (toast!=null) {
			toast.updateMessage (null);
		}
		
		// With only child 0 present, no row is read and the labels keep their last values.
		if (grid.childCount == 1) { // no child
			return;
		}
		GameObject g = grid.GetChild (displayIndex).gameObject;
		OrderStatusView osv = g.GetComponent<OrderStatusView> ();
		
		
		string configType = osv.getConfigType();
		string orderStatus = osv.getOrderStatus ();
		
		// Backer and celery rows show step 2, and so do online rows that are "processing". For
		// example, a backer row lights items 0 and 1 and joint 0.
		int order = 2;
		if (configType == "online" && orderStatus != "processing") { // online order not yet processed.
			order = 1;
		} 
		
		setOrderStatus (order);
		
		var statusText = StatusGameObject.GetComponent<UILabel> ();
		var orderIdemNumber = idemNumber.GetComponent<UILabel> ();
		
		var orderNumber = osv.getOrder ();
		if (configType == "backer") {
			statusText.text = "Order as Backer";
			orderIdemNumber.text = orderNumber;
		} else if (configType == "celery") {
			statusText.text = "Order in TryCelery";
			orderIdemNumber.text = orderNumber;
		} else {
			statusText.text = "Online Order";
			// For online orders the number label shows the status text instead of the order
			// number.
			orderIdemNumber.text = osv.getOrderStatus();
		}
	}
	
	/// <summary>
	/// Clears every step, then lights the first `order` items and the first `order`-1 joints. For
	/// example, 3 lights items 0 to 2 and joints 0 and 1. Values outside 0 to 4 leave everything
	/// passive.
	/// </summary>
	private void setOrderStatus (int order)
	{
		trackingItems[0].SetActivity(false);
		trackingItems[1].SetActivity(false);
		trackingItems[2].SetActivity(false);
		trackingItems[3].SetActivity(false);

		
		this.joints [0].color = PassiveColor;
		this.joints [1].color = PassiveColor;
		this.joints [2].color = PassiveColor;
		
		switch (order) {
		case 0:
			break;
		case 1:
			trackingItems[0].SetActivity (true);
			break;
		case 2:

			trackingItems[0].SetActivity(true);
			trackingItems[1].SetActivity(true);
			joints [0].color = ActiveColor;
			break;
		case 3:

			trackingItems[0].SetActivity(true);
			trackingItems[1].SetActivity(true);
			trackingItems[2].SetActivity(true);
			joints [0].color = ActiveColor;
			joints [1].color = ActiveColor;
			break;
		case 4:
			
			trackingItems[0].SetActivity(true);
			trackingItems[1].SetActivity(true);
			trackingItems[2].SetActivity(true);
			trackingItems[3].SetActivity(true);
			
			joints [0].color = ActiveColor;
			joints [1].color = ActiveColor;
			joints [2].color = ActiveColor;
			break;
		}
	}
}
