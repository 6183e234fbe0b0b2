/*
 * Wraps the Tapjoy plugin in a lazily created singleton. It connects to the service, keeps one
 * preloaded full-screen event per placement, and spends any earned points automatically, handing
 * the spent amount to a caller callback. Instance creates the plugin object and subscribes to its
 * events once. Init(appId, ...) requests the connection, and a successful connect fetches points
 * and preloads every placement. Event callbacks find their placement by locating the event in
 * _fullScreenEvent, so the array index serves as the EVENT_NAME.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TapjoyOffers : ITapjoyEvent {
	private static TapjoyOffers _instance;

	private Action<bool> _initCallback;
	private Action<int> _getPointsCallback;
	private Action<bool> _showOffersCallback;
	
	private bool _spendingPoints;
	private int _pointsToSpend;

	/// <summary>
	/// Indexed by EVENT_NAME. ALL is the slot count (4), so NONE and ALL have no slot.
	/// </summary>
	private TapjoyEvent[] _fullScreenEvent = new TapjoyEvent[(int)EVENT_NAME.ALL];
	
	/// <summary>
	/// A slot is set only when SendEventSucceeded reports content for it. It is cleared before each
	/// Show, so a loaded event shows at most once.
	/// </summary>
	private bool[] _contentIsAvailable = new bool[(int)EVENT_NAME.ALL];

	private static readonly string ENABLE_LOGGING_IOS = "TJC_OPTION_ENABLE_LOGGING";
	private static readonly string ENABLE_LOGGING_ANDROID = "enable_logging";
	
	public enum EVENT_NAME {
		NONE = -1, 
		CANCELED_PURCHASE,
		NOT_ENOUGH_CURRENCY,
		LEVEL_FAIL, 
		WIN_LOSE, 
		ALL
	};

	public static TapjoyOffers Instance {
		get {
			if (_instance == null) {
				_instance = new TapjoyOffers ();
				_instance.Init ();
			}
			return _instance;
		}
	}

	#region ITapjoyEvent Methods

	public void SendEventSucceeded (TapjoyEvent tapjoyEvent, bool contentIsAvailable) {
		// IndexOf returns -1 for an event no longer held in the array, for example one replaced by
		// a later GetNextEvent. The log then prints NONE, and the guard ignores the callback.
		int eventIndex = Array.IndexOf (_fullScreenEvent, tapjoyEvent);
		Debug.Log ("TapjoyOffers >>> SendEventSucceeded " + (EVENT_NAME)eventIndex + " " + contentIsAvailable);
		if (eventIndex >= 0) {
			if (contentIsAvailable) {
				_contentIsAvailable [eventIndex] = true;
			} else {
				// Dropping the event makes the next ShowFullScreen request a new one instead of
				// showing nothing forever.
				_fullScreenEvent [eventIndex] = null;
				_contentIsAvailable [eventIndex] = false;
			}
		}
	}

	public void SendEventFailed (TapjoyEvent tapjoyEvent, string error) {
		int eventIndex = Array.IndexOf (_fullScreenEvent, tapjoyEvent);
		Debug.Log ("TapjoyOffers >>> SendEventFailed " + (EVENT_NAME)eventIndex);
		if (eventIndex >= 0) {
			_fullScreenEvent [eventIndex] = null;
			_contentIsAvailable [eventIndex] = false;
		}
	}

	public void ContentIsReady (TapjoyEvent tapjoyEvent, int status) {}

	public void ContentDidAppear (TapjoyEvent tapjoyEvent) {}

	public void ContentDidDisappear (TapjoyEvent tapjoyEvent) {
		int eventIndex = Array.IndexOf (_fullScreenEvent, tapjoyEvent);
		Debug.Log ("TapjoyOffers >>> ContentDidDisappear " + (EVENT_NAME)eventIndex);
		if (eventIndex >= 0) {
			// Preloads a replacement for the placement just closed, then refreshes the balance so
			// points earned there get spent.
			GetNextEvent ((EVENT_NAME)eventIndex);
		}
		TapjoyPlugin.GetTapPoints ();
	}

	public void DidRequestAction (TapjoyEvent tapjoyEvent, TapjoyEventRequest tapjoyEventRequest) {
		Debug.Log("C#: DidRequestAction type:" + tapjoyEventRequest.type + ", identifier:" + tapjoyEventRequest.identifier + ", quantity:" + tapjoyEventRequest.quantity);
		// Acknowledges every request without acting on it.
		tapjoyEventRequest.EventRequestCompleted();
	}

	#endregion

	#region OTHER METHODS
	public void GetNextEvent (EVENT_NAME eventName) {
		Debug.Log ("TapjoyOffers >>> GetNextEvent " + eventName);
		_contentIsAvailable [(int)eventName] = false;
		// Both string tables are indexed by the enum value, so they must stay in EVENT_NAME order;
		// for example, WIN_LOSE (3) gets "ZH_TapJoy" and "3". Passing NONE or ALL throws
		// IndexOutOfRangeException.
		_fullScreenEvent [(int)eventName] = new TapjoyEvent (new string[] {"canceled_purchase", "not_enough_currency", "level_fail", "ZH_TapJoy"} [(int)eventName], 
		                                                     new string[] {"1", "1", "1", "3"} [(int)eventName],
		                                                     this);
		if (_fullScreenEvent [(int)eventName] != null) {
			// With auto-present off, content appears only through ShowFullScreen.
			_fullScreenEvent [(int)eventName].EnableAutoPresent (false);
			_fullScreenEvent [(int)eventName].Send ();
		}
	}

	public void ShowFullScreen (EVENT_NAME eventName) {
		Debug.LogError ("TapjoyOffers >> Show TapJoy FullScreen " + eventName);
		// With no event loaded, this call only starts loading and shows nothing. With an event
		// loaded but no content yet, nothing happens.
		if (_fullScreenEvent[(int)eventName] != null) {
			if (_contentIsAvailable [(int)eventName]) {
				_contentIsAvailable [(int)eventName] = false;
				_fullScreenEvent [(int)eventName].Show ();
			}
		} else {
			GetNextEvent(eventName);
		}
	}
	#endregion
	void Init () {
		new GameObject("TapjoyPlugin").AddComponent<TapjoyPlugin>();	

		TapjoyPlugin.connectCallSucceeded += () => {
			if(_initCallback != null) {
				_initCallback(true);
				// Clearing the callback makes it one-shot and lets Init be called again.
				_initCallback = null;
			}
			TapjoyPlugin.GetTapPoints ();
			for (int i = 0; i < (int)EVENT_NAME.ALL; i++) {
				GetNextEvent ((EVENT_NAME)i);
			}
		};
		
		TapjoyPlugin.connectCallFailed += () => {
			if(_initCallback != null) {
				_initCallback(false);
				_initCallback = null;
			}
		};
		
		TapjoyPlugin.getTapPointsSucceeded += (int points) => {
			// Skips a zero balance or a balance arriving while a spend is in flight;
			// spendTapPointsSucceeded picks up what remains.
			if(points != 0 && !_spendingPoints) {
				_pointsToSpend = points;
				_spendingPoints = true;
				TapjoyPlugin.SpendTapPoints(_pointsToSpend);
			}
		};
		
		TapjoyPlugin.spendTapPointsSucceeded += (int points) => {
			// Reports _pointsToSpend, the amount requested, rather than the points argument.
			if(_getPointsCallback != null)
				_getPointsCallback(_pointsToSpend);
			
			_pointsToSpend = 0;
			_spendingPoints = false;
			
			// A nonzero points value starts another spend of that amount. The loop ends when the
			// callback reports 0 or a spend fails.
			if(points != 0) {
				_pointsToSpend = points;
				_spendingPoints = true;
				TapjoyPlugin.SpendTapPoints(_pointsToSpend);
			}
		};
		
		TapjoyPlugin.spendTapPointsFailed += () => {
			// Only releases the guard; the points wait for the next fetch or earn event.
			_spendingPoints = false;
		};
		
		TapjoyPlugin.tapPointsEarned += ((int points) => {
			if(points != 0 && !_spendingPoints) {
				_pointsToSpend = points;
				_spendingPoints = true;
				TapjoyPlugin.SpendTapPoints(_pointsToSpend);
			}
		});

		TapjoyPlugin.viewClosed += (viewType) => {
			// Only closing the offer-wall view reports true, but every close refreshes points.
			if(viewType == TapjoyViewType.TJ_AD_UNIT
			   && _showOffersCallback != null) {
				
				_showOffersCallback(true);
				_showOffersCallback = null;
			}
			TapjoyPlugin.GetTapPoints();
		};

		TapjoyPlugin.showOffersFailed += () => {
			if(_showOffersCallback != null) {
				_showOffersCallback(false);
				_showOffersCallback = null;
			}
		};
	}
	public void Init(string appId, string appSecret, System.Action<bool> initCallback, System.Action<int> getPointsCallback, bool debug = false) {
		// A second call while a connect is pending is ignored; once the connect result clears
		// _initCallback, Init can run again.
		if(initCallback == null || _initCallback != null)
			return;

		_initCallback = initCallback;
		_getPointsCallback = getPointsCallback;
		
		Dictionary<string, object> flags = new Dictionary<string, object>();
		if(debug) {
			if(Application.platform == RuntimePlatform.Android) {
				flags.Add(ENABLE_LOGGING_ANDROID, true);
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer) {
				flags.Add(ENABLE_LOGGING_IOS, true);
			}
		}
		
		TapjoyPlugin.RequestTapjoyConnect(appId, appSecret, flags);
	}

	/// <summary>
	/// The editor has no native offer wall, so after 0.1 s the caller receives false.
	/// </summary>
	private IEnumerator ImitationCallback () {
		yield return new WaitForSeconds(0.1f);
		if(_showOffersCallback != null) {
			_showOffersCallback(false);
			_showOffersCallback = null;
		}
	}
	
	public void ShowOffers(System.Action<bool> callBack) {
		if(callBack == null || _showOffersCallback != null)
			return;

		_showOffersCallback = callBack;
		
		if(Application.platform == RuntimePlatform.OSXEditor ||
		    Application.platform == RuntimePlatform.WindowsEditor)
		{
			// This class is not a MonoBehaviour, so it borrows one from the scene to run the
			// coroutine; at least one must exist.
			UnityEngine.Object.FindObjectOfType<MonoBehaviour>().StartCoroutine(ImitationCallback());
		}
		else {
			TapjoyPlugin.ShowOffers();
		}
	}
}
