/// <summary>
/// An Order extended with a customer, order and invoice numbers, and a paid flag.
/// </summary>
public class SalesInvoice : Order
{
    public Custormer customer;
    public int orderNumber;
    public int invoiceNumber;
    public bool paid;
}
