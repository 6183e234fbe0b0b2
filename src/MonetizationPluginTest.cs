/*
 * Unity test harness that draws an immediate-mode GUI of buttons and text fields, where each
 * button passes the current field values to one MonetizationPlugin call and most write the result
 * to Debug.Log. Field values live in private fields across OnGUI passes, so text typed in one
 * frame is fed back into the same field the next. The SMS flow depends on order:
 * FindNearestTariffWithRate stores a tariff in _selectedTariff, and PaySMS only pays once that
 * tariff is non-null. One meta-info field feeds both the remote and the local meta check.
 */
using UnityEngine;
using System;
using System.Linq;


public class MonetizationPluginTest : MonoBehaviour
{
	/// <summary>
	/// Set only by the FindNearestTariffWithRate button and read by the PaySMS button and the
	/// status label.
	/// </summary>
	private Tariff _selectedTariff;

	void Awake()
	{
		// Queries Amazon availability once at startup; the returned value is not used or logged.
		MonetizationPlugin.IsPaymentMethodAvailable(PaymentMethod.AMAZON);
	}

	private string _googleProductId = string.Empty;
	private string _amazonProductId = string.Empty;

	private string _samsungGroupId = string.Empty;
	private string _samsungProductId = string.Empty;

	/// <summary>
	/// -1 selects placeholder text in OnGUI; on the first pass that text fails to parse and the
	/// field becomes 0, so later frames show "0".
	/// </summary>
	private int _smsTariffPrice = -1;
	private int _smsTariffMin = -1;
	private int _smsTariffMax = -1;

	private string _transactionIdToCheck = string.Empty;
	private string _transactionMetaToCheck = string.Empty;

	private string _statLogRefferer = string.Empty;

	private string _transactionIdToConfirm = string.Empty;

	private Vector2 _scrollPosition = Vector2.zero;

	void OnGUI()
	{
		// The visible area is fixed at 1024x768 while the scrollable content is sized to the
		// screen, so scrolling appears only when the screen is larger than that area.
		_scrollPosition = GUI.BeginScrollView(new Rect(0, 0, 1024, 768), _scrollPosition, new Rect(0,0, Screen.width, Screen.height));
		if (GUI.Button(new Rect(20, 20, 200, 30), "GetPaymentMethods"))
		{
			TestGetPaymentMethods();
		}
		if (GUI.Button(new Rect(20, 60, 200, 30), "IsPaymentMethodAvailable"))
		{
			TestIsPaymentMethodAvailable();
		}

		_googleProductId = GUI.TextField(new Rect(225, 100, 200, 30), _googleProductId);
		if (GUI.Button(new Rect(20, 100, 200, 30), "PayGoogle"))
		{
			TestPayGoogle(_googleProductId);
		}

		_amazonProductId = GUI.TextField(new Rect(225, 140, 200, 30), _amazonProductId);
		if (GUI.Button(new Rect(20, 140, 200, 30), "PayAmazon"))
		{
			TestPayAmazon(_amazonProductId);
		}

		_samsungGroupId = GUI.TextField(new Rect(225, 180, 200, 30), _samsungGroupId);
		_samsungProductId = GUI.TextField(new Rect(430, 180, 200, 30), _samsungProductId);
		if (GUI.Button(new Rect(20, 180, 200, 30), "PaySamsung"))
		{
			TestPaySamsung(_samsungGroupId, _samsungProductId);
		}

		if (GUI.Button(new Rect(20, 220, 200, 30), "HasTariffs"))
		{
			TestHasTariffs();
		}

		// TryParse writes straight into the field: non-numeric or empty text becomes 0 (typing
		// "12a" shows "0" next frame), and typing -1 brings the placeholder back.
		var smsTariffPriceTmp = GUI.TextField(new Rect(225, 260, 200, 30), _smsTariffPrice != -1 ? _smsTariffPrice.ToString() : "Sms price"); 
		if (!Int32.TryParse(smsTariffPriceTmp, out _smsTariffPrice))
		{
			_smsTariffPrice = 0;
		}
		var smsTariffMinTmp = GUI.TextField(new Rect(430, 260, 200, 30), _smsTariffMin != -1 ? _smsTariffMin.ToString() : "Min sms price"); 
		if (!Int32.TryParse(smsTariffMinTmp, out _smsTariffMin))
		{
			_smsTariffMin = 0;
		}
		var smsTariffMaxTmp = GUI.TextField(new Rect(635, 260, 200, 30), _smsTariffMax != -1 ? _smsTariffMax.ToString() : "Min sms price"); 
		if (!Int32.TryParse(smsTariffMaxTmp, out _smsTariffMax))
		{
			_smsTariffMax = 0;
		}
		if (GUI.Button(new Rect(20, 260, 200, 30), "FindNearestTariffWithRate"))
		{
			// The called method also assigns _selectedTariff, so this assignment stores the same
			// value twice.
			_selectedTariff = TestFindNearestTariffWithRate(_smsTariffPrice, _smsTariffMin, _smsTariffMax);
		}
		// Reflects the result of the last search, so PaySMS can be seen to have a tariff before it
		// is pressed.
		GUI.Label(new Rect(225, 300, 200, 30), _selectedTariff == null ? "Null tariff" : "Got tariff");
		if (GUI.Button(new Rect(20, 300, 200, 30), "PaySMS"))
		{
			TestPaySMS(_selectedTariff);
		}

		_transactionIdToCheck = GUI.TextField(new Rect(225, 340, 200, 30), _transactionIdToCheck);
		if (GUI.Button(new Rect(20, 340, 200, 30), "CheckTransaction"))
		{
			TestCheckTransaction(_transactionIdToCheck);
		}

		// This one field is read by both the CheckTransactionByMetaInfo and
		// CheckTransactionLocallyByMetaInfo buttons.
		_transactionMetaToCheck = GUI.TextField(new Rect(225, 380, 200, 30), _transactionMetaToCheck);
		if (GUI.Button(new Rect(20, 380, 200, 30), "CheckTransactionByMetaInfo"))
		{
			TestCheckTransactionByMetaInfo(_transactionMetaToCheck);
		}

		if (GUI.Button(new Rect(20, 420, 200, 30), "CheckTransactionLocallyByMetaInfo"))
		{
			TestCheckTransactionLocallyByMetaInfo(_transactionMetaToCheck);
		}

		if (GUI.Button(new Rect(20, 460, 200, 30), "CreateStatLog"))
		{
			TestCreateStatLog();
		}

		_statLogRefferer = GUI.TextField(new Rect(225, 500, 200, 30), _statLogRefferer);
		if (GUI.Button(new Rect(20, 500, 200, 30), "StatLogSendOnRefferer"))
		{
			TestStatLogSendOnRefferer(_statLogRefferer);
		}

		if (GUI.Button(new Rect(20, 540, 200, 30), "StatLogSendOnStart"))
		{
			TestStatLogSendOnStart();
		}

		if (GUI.Button(new Rect(20, 580, 200, 30), "GetMoneyLostCharged"))
		{
			TestGetMoneyLostCharged();
		}
		if (GUI.Button(new Rect(20, 620, 200, 30), "GetLostConfirmation"))
		{
			TestGetLostConfirmation();
		}

		if (GUI.Button(new Rect(20, 660, 200, 30), "GetAllTransactions"))
		{
			TestGetAllTransactions();
		}

		_transactionIdToConfirm = GUI.TextField(new Rect(225, 700, 200, 30), _transactionIdToConfirm);
		if (GUI.Button(new Rect(20, 700, 200, 30), "ConfirmTransaction"))
		{
			TestConfirmTransaction(_transactionIdToConfirm);
		}
		// Must pair with BeginScrollView above, otherwise Unity's GUI layout stack is left
		// unbalanced.
		GUI.EndScrollView();
	}

	private void TestConfirmTransaction(string transactionIdToConfirm)
	{
		Debug.Log("MonetizationTest:TestConfirmTransaction - " + MonetizationPlugin.ConfirmTransaction(transactionIdToConfirm));
	}

	private void TestGetAllTransactions()
	{
		// Each id is followed by "; ", so ids "a" and "b" give "a; b; ", and an empty collection
		// logs an empty string.
		var res = MonetizationPlugin.GetAllTransactions().Aggregate(string.Empty, (x, y) => x + y.GetTransactionId() + "; ");
		Debug.Log("MonetizationTest:TestGetAllTransactions - " + res);
	}

	private void TestGetLostConfirmation()
	{
		var res = MonetizationPlugin.GetLostConfirmations().Aggregate(string.Empty, (x, y) => x + y.GetTransactionId() + "; ");
		Debug.Log("MonetizationTest:TestGetLostConfirmation - " + res);
	}

	private void TestGetMoneyLostCharged()
	{
		var res = MonetizationPlugin.GetLostMoneyCharged().Aggregate(string.Empty, (x, y) => x + y.GetTransactionId() + "; ");
		Debug.Log("MonetizationTest:TestGetMoneyLostCharged - " + res);
	}

	private void TestStatLogSendOnStart()
	{
		MonetizationPlugin.StatLogSendOnStart();
		Debug.Log("MonetizationTest:TestStatLogSendOnStart");
	}

	private void TestStatLogSendOnRefferer(string statLogRefferer)
	{
		MonetizationPlugin.StatLogSendOnRefferer(statLogRefferer);
		Debug.Log("MonetizationTest:TestStatLogSendOnRefferer - " + statLogRefferer);
	}

	private void TestCreateStatLog()
	{
		MonetizationPlugin.CreateStatLog();
		Debug.Log("MonetizationTest:TestCreateStatLog");
	}

	private void TestCheckTransactionLocallyByMetaInfo(string transactionMetaToCheck)
	{
		Debug.Log("MonetizationTest:TestCheckTransactionLocallyByMetaInfo - " + MonetizationPlugin.CheckTransactionLocallyByMetaInfo(transactionMetaToCheck));
	}

	private void TestCheckTransactionByMetaInfo(string transactionMetaToCheck)
	{
		Debug.Log("MonetizationTest:TestCheckTransactionByMetaInfo - " + MonetizationPlugin.CheckTransactionByMetaInfo(transactionMetaToCheck));
	}

	private void TestCheckTransaction(string transactionIdToCheck)
	{
		Debug.Log("MonetizationTest:TestCheckTransaction - " + MonetizationPlugin.CheckTransaction(transactionIdToCheck));
	}

	private void TestPaySMS(Tariff selectedTariff)
	{
		// Tests the field rather than the parameter; OnGUI passes that same field, so both agree.
		if (_selectedTariff == null)
		{
			Debug.Log("MonetizationTest:TestPaySMS - there are no tariff selected");
		}
		else
		{
			// Currency and amount come from the found tariff; the same literal fills both trailing
			// string arguments.
			MonetizationPlugin.SmsPay(selectedTariff.GetCurrency(), selectedTariff.GetAmount(), "some_sms_purchase", "some_sms_purchase");
		}
	}

	private Tariff TestFindNearestTariffWithRate(int smsTariffPrice, int smsTariffMin, int smsTariffMax)
	{
		// Currency is fixed to "USD"; price, min and max come straight from the parsed text
		// fields, 0 when unparsable.
		_selectedTariff = MonetizationPlugin.FindNearestTariffWithRate("USD", smsTariffPrice, smsTariffMin, smsTariffMax);
		Debug.Log("MonetizationTest:TestFindNearestTariffWithRate - " + (_selectedTariff == null ? "null" : _selectedTariff.GetAmount().ToString()));
		return _selectedTariff;
	}

	private void TestHasTariffs()
	{
		Debug.Log("MonetizationTest:TestHasTariffs - " + MonetizationPlugin.HasTariffs());
	}

	private void TestPaySamsung(string samsungGroupId, string samsungProductId)
	{
		// The single product id fills all three trailing arguments.
		MonetizationPlugin.SamsungPay(samsungGroupId, samsungProductId, samsungProductId, samsungProductId);
	}

	private void TestPayAmazon(string amazonProductId)
	{
		// One product id is reused for all three arguments.
		MonetizationPlugin.AmazonPay(amazonProductId, amazonProductId, amazonProductId);
	}

	private void TestPayGoogle(string googleProductId)
	{
		MonetizationPlugin.GoogleInAppPay(googleProductId, googleProductId, googleProductId);
	}

	private void TestIsPaymentMethodAvailable()
	{
		// Walks every PaymentMethod enum value and builds one "NAME - result" line per value,
		// starting from a newline so the list begins on its own line.
		string res = Enum.GetValues(typeof(PaymentMethod)).Cast<PaymentMethod>().Aggregate("\n", (current, item) => current + (item.ToString() + " - " + MonetizationPlugin.IsPaymentMethodAvailable(item) + "\n"));
		Debug.Log("MonetizationTest:TestIsPaymentMethodAvailable - " + res);
	}

	private void TestGetPaymentMethods()
	{
		PaymentMethod[] paymentMethods = MonetizationPlugin.GetAvailablePaymentMethods();

		// Each method is followed by "; ", an empty array gives "", and no array (off Android or
		// before Init) gives "null".
		string res = paymentMethods == null ? "null" : paymentMethods.Aggregate(string.Empty, (x, y) => x += y.ToString() + "; ");

		Debug.Log("MonetizationTest:TestGetPaymentMethods - " + res);
	}
}
