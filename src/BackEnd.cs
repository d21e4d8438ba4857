/*
 * Turns the JSON text of an order-status reply into plain objects and renders those objects as a
 * multi-line log text. json_decode parses once with SimpleJSON and fills each of the three parts
 * that is present, using str for text fields and models for every model list. getLogStr then walks
 * the same tree, with appendModels printing each model list indented under its owner. getLogStr
 * relies on json_decode leaving no order or model array null.
 */
using System.Text;
using SimpleJSON;

/// <summary>
/// Reads the reply of order_status_ex.php: the user's backer, celery and online orders.
/// </summary>
public class BackEnd
{
	public class OrderStatus
	{
		public Backer backer;
		public Celery celery;
		public Online online;
	}
	
	public class Backer
	{
		public string message;
		public int backer_number;
		public string shipping_country;
		/// <summary>
		/// Kept as the reply's text, not as a number; getLogStr prints it after a dollar sign.
		/// </summary>
		public string shipping_amount;
		public Model[] models;
	}
	
	public class Celery
	{
		public int order_number;
		/// <summary>
		/// Read from the reply key shipping_country0, unlike Backer, which reads shipping_country.
		/// </summary>
		public string shipping_country0;
		public string shipping_amount;
		public Model[] models;
	}
	
	public class Online
	{
		public string warning;
		public string message;
		public OnlineOrder[] orders;
	}
	
	public class OnlineOrder
	{
		public int order_number;
		public string status;
		public string shipping_description;
		public string shipping_address;
		public Model[] models;
	}
	
	public class Model
	{
		public string category;
		public string shipping_address;
		public int config_id;
		public int product_id;
		/// <summary>
		/// Null when the reply has no design for this model; getLogStr shows that as not
		/// customized.
		/// </summary>
		public string config_json;
		public string config_image_guid;
	}
	
	/// <summary>
	/// A part missing from the reply (or JSON null) stays null; text that does not parse gives an
	/// OrderStatus with all parts null.
	/// </summary>
	public static OrderStatus json_decode (string text)
	{
		OrderStatus os = new OrderStatus ();
		JSONNode root = JSON.Parse (text);
		if (root == null) {
			return os;
		}
		
		JSONNode n = root ["backer"];
		if (n != null) {
			os.backer = new Backer ();
			os.backer.message = str (n ["message"]);
			// AsInt gives 0 when the key is absent or its text is not an integer.
			os.backer.backer_number = n ["backer_number"].AsInt;
			os.backer.shipping_country = str (n ["shipping_country"]);
			os.backer.shipping_amount = str (n ["shipping_amount"]);
			os.backer.models = models (n ["models"]);
		}
		
		n = root ["celery"];
		if (n != null) {
			os.celery = new Celery ();
			os.celery.order_number = n ["order_number"].AsInt;
			os.celery.shipping_country0 = str (n ["shipping_country0"]);
			os.celery.shipping_amount = str (n ["shipping_amount"]);
			os.celery.models = models (n ["models"]);
		}
		
		n = root ["online"];
		if (n != null) {
			os.online = new Online ();
			os.online.warning = str (n ["warning"]);
			os.online.message = str (n ["message"]);
			JSONNode orders = n ["orders"];
			// An absent orders list gives a zero-length array rather than null, so getLogStr can
			// read orders.Length and loop without a check.
			int count = orders == null ? 0 : orders.Count;
			os.online.orders = new OnlineOrder[count];
			for (int i = 0; i < count; i++) {
				JSONNode o = orders [i];
				OnlineOrder order = new OnlineOrder ();
				order.order_number = o ["order_number"].AsInt;
				order.status = str (o ["status"]);
				order.shipping_description = str (o ["shipping_description"]);
				order.shipping_address = str (o ["shipping_address"]);
				order.models = models (o ["models"]);
				os.online.orders [i] = order;
			}
		}
		return os;
	}
	
	/// <summary>
	/// A node that compares equal to null, as SimpleJSON's node for an absent key does, gives null
	/// instead of an empty Value, so absent text stays distinct from empty text.
	/// </summary>
	static string str (JSONNode n)
	{
		if (n == null) {
			return null;
		}
		return n.Value;
	}
	
	/// <summary>
	/// An absent list gives an empty array, never null, and appendModels loops over the result with
	/// no null check.
	/// </summary>
	static Model[] models (JSONNode list)
	{
		int count = list == null ? 0 : list.Count;
		Model[] result = new Model[count];
		for (int i = 0; i < count; i++) {
			JSONNode m = list [i];
			Model model = new Model ();
			model.category = str (m ["category"]);
			model.shipping_address = str (m ["shipping_address"]);
			model.config_id = m ["config_id"].AsInt;
			model.product_id = m ["product_id"].AsInt;
			model.config_json = str (m ["config_json"]);
			model.config_image_guid = str (m ["config_image_guid"]);
			result [i] = model;
		}
		return result;
	}
	
	/// <summary>
	/// os must not be null, and each absent part prints a none line. Text fields sit between pipes
	/// so empty or padded values are visible, and null strings concatenate as nothing.
	/// </summary>
	public static string getLogStr (OrderStatus os)
	{
		StringBuilder sb = new StringBuilder ("Order status:\n");
		
		if (os.backer == null) {
			sb.Append ("Backer: none\n");
		} else {
			// With backer_number 12, shipping_country "DE", shipping_amount "9.50" and an empty
			// message, this appends: Backer #12, DE, shipping $9.50, message ||
			sb.Append ("Backer #" + os.backer.backer_number + ", " + os.backer.shipping_country + ", shipping $" + os.backer.shipping_amount + ", message |" + os.backer.message + "|\n");
			appendModels (sb, os.backer.models);
		}
		
		if (os.celery == null) {
			sb.Append ("Celery: none\n");
		} else {
			sb.Append ("Celery order #" + os.celery.order_number + ", " + os.celery.shipping_country0 + ", shipping $" + os.celery.shipping_amount + "\n");
			appendModels (sb, os.celery.models);
		}
		
		if (os.online == null) {
			sb.Append ("Online: none\n");
		} else {
			sb.Append ("Online: " + os.online.orders.Length + " order(s), warning |" + os.online.warning + "|, message |" + os.online.message + "|\n");
			foreach (OnlineOrder order in os.online.orders) {
				sb.Append ("  Order #" + order.order_number + " |" + order.status + "|, " + order.shipping_description + ", to |" + order.shipping_address + "|\n");
				appendModels (sb, order.models);
			}
		}
		return sb.ToString ();
	}
	
	static void appendModels (StringBuilder sb, Model[] list)
	{
		// Each model line is indented four spaces, so it nests under the two-space online order
		// lines.
		foreach (Model m in list) {
			sb.Append ("    Model: " + m.category + ", product " + m.product_id + ", config " + m.config_id + (m.config_json == null ? ", not customized" : ", customized") + ", to |" + m.shipping_address + "|\n");
		}
	}
}
