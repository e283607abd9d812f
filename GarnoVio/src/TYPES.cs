/// <summary>
/// Two plain data holders for line items. TItemCC keeps item, amount and quantity as strings.
/// TItemCCV2 keeps amounts, price, tax, total and quantity as decimals, and adds an id and a unit.
/// Every property reads and writes its backing field directly, with no checks or conversions.
/// </summary>
public class TItemCC
{
	private string itemValue = "";

	private string amountValue = "";

	private string qtyValue = "";

	public string item
	{
		get
		{
			return itemValue;
		}
		set
		{
			itemValue = value;
		}
	}

	public string amount
	{
		get
		{
			return amountValue;
		}
		set
		{
			amountValue = value;
		}
	}

	public string qty
	{
		get
		{
			return qtyValue;
		}
		set
		{
			qtyValue = value;
		}
	}

	~TItemCC()
	{
	}
}
/// <summary>
/// No property is derived from another: totalAmount is not computed from amount and taxAmount, so
/// callers must set each value themselves to keep them consistent.
/// </summary>
public class TItemCCV2
{
	private decimal priceValue;

	private decimal amountValue;

	private decimal taxAmountValue;

	private decimal totalAmountValue;

	private decimal qtyValue;

	private string itemValue = "";

	private string itemIdValue = "";

	private string unityValue = "";

	public string item
	{
		get
		{
			return itemValue;
		}
		set
		{
			itemValue = value;
		}
	}

	public string itemId
	{
		get
		{
			return itemIdValue;
		}
		set
		{
			itemIdValue = value;
		}
	}

	public decimal price
	{
		get
		{
			return priceValue;
		}
		set
		{
			priceValue = value;
		}
	}

	public decimal amount
	{
		get
		{
			return amountValue;
		}
		set
		{
			amountValue = value;
		}
	}

	public decimal taxAmount
	{
		get
		{
			return taxAmountValue;
		}
		set
		{
			taxAmountValue = value;
		}
	}

	public decimal totalAmount
	{
		get
		{
			return totalAmountValue;
		}
		set
		{
			totalAmountValue = value;
		}
	}

	public decimal qty
	{
		get
		{
			return qtyValue;
		}
		set
		{
			qtyValue = value;
		}
	}

	public string unity
	{
		get
		{
			return unityValue;
		}
		set
		{
			unityValue = value;
		}
	}

	/// <summary>
	/// Even an empty finalizer makes the runtime register each instance for finalization.
	/// </summary>
	~TItemCCV2()
	{
	}
}
