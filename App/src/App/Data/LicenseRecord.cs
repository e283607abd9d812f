/*
 * Holds a record whose status and enabled flag are filled from PayloadReader at construction,
 * while callers set Id and GuId through properties.
 */
namespace App.Data
{
	class LicenseRecord
	{
		private int _number;
		private string _text;
		private System.Net.HttpStatusCode _status;
		private bool _enabled;
		private int _id;
		private string _guId;
		public LicenseRecord()
		{
		{
		_text = "";
		_status = (System.Net.HttpStatusCode)PayloadReader.ReadInt(7474);
		// Any nonzero value read counts as enabled.
		_enabled = PayloadReader.ReadInt(7478) != 0;
		}
		}
		public int Id
		{
		get { return _id; }
		set { _id = value; }
		}
		public string GuId
		{
		get { return _guId; }
		set { _guId = value; }
		}
		~LicenseRecord()
		{
		}
	}
}
