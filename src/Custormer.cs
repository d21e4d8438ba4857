/*
 * Extends Order with public string fields for a user's identity, backer status and addresses.
 */
using UnityEngine;

public class Custormer : Order
{
	public string userId;
	public string username;
	public string email;
	public string isBacker;
	public string backerID;
	public string homeAddress;
	public string shippingAddress;
}
