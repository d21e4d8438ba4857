/*
 * Holds the data of one row in the Order Status list and reacts when that row is clicked. The
 * fields are filled from outside through the setters, and the getters let other code read the
 * selected row back. RequestSender.UpdateConfigRequest, for example, reads the order, config type,
 * ids and design from the row. OnClick hands the row's index to OrderStatusManager and sets the
 * product and collection in UIManager and AppRoot.
 */
using UnityEngine;
using System;

/// <summary>
/// One order row in Order Status: the order's data, and choosing the row.
/// </summary>
public class OrderStatusView : MonoBehaviour
{
	
	/// <summary>
	/// Must match this row's child position under Models/Grid, where child 0 is the template.
	/// RequestSender.UpdateConfigRequest passes the selected index to GetChild on that grid.
	/// </summary>
	private int index;
	private bool backer;
	private string category;
	private string order;
	private string shipping;
	private string backerID;
	private string orderAddress;
	private string configType;
	private int configId;
	private int productId;
	/// <summary>
	/// Replaced together with configId after RequestSender gets a successful reply to an
	/// order-design update.
	/// </summary>
	private string configJson;
	private string configImageGuid;
	private string orderStatus;
	
	public void setIndex (int index)
	{
		this.index = index;
	}
	
	public void setBacker (bool backer)
	{
		this.backer = backer;
	}
	
	public void setCategory (string category)
	{
		this.category = category;
	}
	
	public void setOrder (string order)
	{
		this.order = order;
	}
	
	public string getOrder ()
	{
		return order;
	}
	
	public void setShipping (string shipping)
	{
		this.shipping = shipping;
	}
	
	public void setBackerID (string backerID)
	{
		this.backerID = backerID;
	}
	
	public void setOrderAddress (string orderAddress)
	{
		this.orderAddress = orderAddress;
	}
	
	public void setConfigType (string configType)
	{
		this.configType = configType;
	}
	
	public string getConfigType ()
	{
		return configType;
	}
	
	public void setConfigId (int configId)
	{
		this.configId = configId;
	}
	
	public int getConfigId ()
	{
		return configId;
	}
	
	public void setProductId (int productId)
	{
		this.productId = productId;
	}
	
	public int getProductId ()
	{
		return productId;
	}
	
	public void setConfigJson (string configJson)
	{
		this.configJson = configJson;
	}
	
	public string getConfigJson ()
	{
		return configJson;
	}
	
	public void setConfigImageGuid (string configImageGuid)
	{
		this.configImageGuid = configImageGuid;
	}
	
	public void setOrderStatus (string orderStatus)
	{
		this.orderStatus = orderStatus;
	}
	
	public string getOrderStatus ()
	{
		return orderStatus;
	}
	
	/// <summary>
	/// Shows this row's order, keeps it as the one to customize, and picks its product and
	/// collection for the customizing that starts from here.
	/// </summary>
	public void OnClick ()
	{
		OrderStatusManager osm = UIManager.Instance.orderstatusWindow.GetComponent<OrderStatusManager> ();
		osm.SelectOrder (index);
		// This stored index is what UpdateConfigRequest later reads to find the row whose design
		// it sends.
		osm.setSelectIndex (index);
		UIManager.Instance.setProductId (productId);
		// category must be the exact name of an AppRoot.Collections member, or Enum.Parse throws
		// after the order selection and product have already been set.
		AppRoot.collection = (AppRoot.Collections)Enum.Parse (typeof(AppRoot.Collections), category);
	}
}
