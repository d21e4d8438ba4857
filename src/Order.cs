/*
 * Forwards an order request straight to the assigned OrderStatusBackend, which runs the fetch as
 * its own coroutine.
 */
using UnityEngine;

public class Order : MonoBehaviour {

	public OrderStatusBackend backEnd;

	private enum typeOfOrder {
		Backer, TryCelery, Online
	}


	public Order() {
	}

	public void callToBackEnd(){
		backEnd.callToBackEnd ();
	}


}
