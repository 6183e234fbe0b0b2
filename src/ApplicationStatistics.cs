/*
 * Keeps per-level win and lose tallies and named event counters in a local SQLite database under
 * the persistent data path, and forwards matching analytics events through FlurryBinding whenever
 * APvDZ_Platform.flurry_key is non-empty. Awake creates the file and both tables on the registered
 * singleton instance, and every later query opens its own short-lived connection through Execute
 * or ExecuteScalar. The public static entry points reach the database through
 * Singleton<ApplicationStatistics>.Instance, so that instance must exist before they are called.
 * Most event methods go through CountedEvent, which bumps a lifetime and a per-session count
 * before logging. StartLevel must run before UseSpec or a win report, since both read the
 * per-level bonus tally it allocates.
 */
using SQLite4Unity3d;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class ApplicationStatistics : Singleton<ApplicationStatistics>
{
	/// <summary>
	/// Member names double as table names: ToString() of each value is spliced into the SQL text,
	/// so renaming a member renames the table that is created, read and written.
	/// </summary>
	private enum TABLE
	{
		LEVELS,
		EVENT_COUNT
	}

	/// <summary>
	/// Display names of the three bonus kinds, indexed by the same id as _specCount; UseSpec builds
	/// event ids from them and the win report uses them as parameter keys.
	/// </summary>
	private static string[] _specNames = new string[]
	{
		"Airstrike",
		"Untouchable",
		"First_Aid"
	};

	/// <summary>
	/// Per-level use count of each bonus, indexed by bonus id. StartLevel replaces it with a fresh
	/// zeroed array of CONST.SPEC_SIZE entries and UseSpec increments it; it stays null until the
	/// first StartLevel.
	/// </summary>
	private static int[] _specCount;

	/// <summary>
	/// Last screen and popup stored by OpenMenu, reported as the "way" and "popup" parameters when
	/// the app is hidden or quits.
	/// </summary>
	public static IF_MENU_ID _activeID = IF_MENU_ID.NONE;

	public static IF_MENU_ID _activePopupID = IF_MENU_ID.NONE;

	/// <summary>
	/// Set before base.Awake, so even an instance that is not the registered one holds a valid
	/// path.
	/// </summary>
	private string _pathDB;

	public override void Awake()
	{
		this._pathDB = Path.Combine(Application.persistentDataPath, "ApplicationStatistics.db");
		base.Awake();
		// Schema setup runs only when this object is the registered instance.
		if (Singleton<ApplicationStatistics>.Instance == this)
		{
			if (!File.Exists(this._pathDB))
			{
				// The stream returned by File.Create is disposed at once so no file handle stays
				// open when SQLite opens the file.
				File.Create(this._pathDB).Dispose();
			}
			// Both CREATE statements go into one string; Execute splits it on ';' and runs them in
			// order. IF NOT EXISTS makes this a no-op on later launches, and the UNIQUE Level lets
			// WinLoseLevel's INSERT OR IGNORE skip levels that already have a row.
			StringBuilder builder = new StringBuilder();
			builder.Append(string.Concat(new object[]
			{
				"CREATE TABLE IF NOT EXISTS ",
				ApplicationStatistics.TABLE.LEVELS.ToString(),
				" (Level\t\t\t\tinteger NOT NULL UNIQUE,LoseCount\t\t\tinteger NOT NULL DEFAULT 0,WinCount\t\t\tinteger NOT NULL DEFAULT 0);"
			}));
			// Id is UNIQUE, so the INSERT OR IGNORE in the event methods adds a row only the first
			// time an id is seen. Count is the lifetime total; CountPerSession is reset in
			// OnDestroy.
			builder.Append(string.Concat(new object[]
			{
				"CREATE TABLE IF NOT EXISTS ",
				ApplicationStatistics.TABLE.EVENT_COUNT.ToString(),
				" (Id\t\t\t\t\tvarchar(30)\tNOT NULL UNIQUE,Count\t\t\t\tinteger\t\tNOT NULL DEFAULT 0,CountPerSession\tinteger\t\tNOT NULL DEFAULT 0)"
			}));
			this.Execute(builder.ToString());
		}
	}

	/// <summary>
	/// Clears only the per-session counters when the singleton goes away, so the next session
	/// starts at 0; a destroyed duplicate leaves them. Lifetime Count is kept.
	/// </summary>
	public override void OnDestroy()
	{
		if (Singleton<ApplicationStatistics>.Instance == this)
		{
			this.Execute("UPDATE " + ApplicationStatistics.TABLE.EVENT_COUNT.ToString() + " SET CountPerSession = 0");
		}
		base.OnDestroy();
	}

	/// <summary>
	/// Opens a new connection for each call and runs each ';'-separated statement in order,
	/// skipping blank pieces such as the empty text after a trailing ';'. The same args go to every
	/// statement, so each statement must take the same placeholders: CountedEvent's INSERT and
	/// UPDATE each take one '?' bound to the event id.
	/// </summary>
	private void Execute(string query, params object[] args)
	{
		using (SQLiteConnection connection = new SQLiteConnection(this._pathDB, false))
		{
			string[] statements = query.Split(new char[]
			{
				';'
			});
			for (int i = 0; i < statements.Length; i++)
			{
				string sql = statements[i];
				if (!string.IsNullOrEmpty(sql.Trim()))
				{
					connection.Execute(sql, args);
				}
			}
		}
	}

	/// <summary>
	/// Returns the first column of the first result row converted to int, using its own connection
	/// that is closed before returning.
	/// </summary>
	private int ExecuteScalar(string query, params object[] args)
	{
		int result = 0;
		using (SQLiteConnection connection = new SQLiteConnection(this._pathDB, false))
		{
			result = connection.ExecuteScalar<int>(query, args);
		}
		return result;
	}

	/// <summary>
	/// Highest level number that has a row in LEVELS, or 0 through COALESCE when the table is
	/// empty. CountedEvent adds 1 for its "lvl" parameter, so stored levels 0 to 4 give lvl 5 and
	/// an empty table gives lvl 1.
	/// </summary>
	public static int GetMaxLevel()
	{
		return Singleton<ApplicationStatistics>.Instance.ExecuteScalar("SELECT COALESCE(max(Level), 0) FROM " + ApplicationStatistics.TABLE.LEVELS.ToString() + string.Empty);
	}

	/// <summary>
	/// Reads one counter of a level: win picks WinCount, otherwise LoseCount.
	/// </summary>
	public static int GetWinLoseCount(bool win, int number)
	{
		string column = (!win) ? "LoseCount" : "WinCount";
		return Singleton<ApplicationStatistics>.Instance.ExecuteScalar("SELECT " + column + " FROM " + ApplicationStatistics.TABLE.LEVELS.ToString() + " WHERE Level LIKE " + number);
	}

	/// <summary>
	/// A new zeroed array replaces the previous one, so the tally covers only the level just
	/// started.
	/// </summary>
	public static void StartLevel()
	{
		ApplicationStatistics._specCount = new int[CONST.SPEC_SIZE];
	}

	/// <summary>
	/// Records the outcome in LEVELS and then logs analytics. INSERT OR IGNORE creates the row with
	/// both counts 0 the first time a level is reported, and the UPDATE then adds 1 to the chosen
	/// column, so attempt values read afterwards include this result: the first win of stored level
	/// 2 sets WinCount to 1 and logs lvl 3, attempt 1.
	/// </summary>
	public static void WinLoseLevel(bool win, int number, bool passAll, int fertelizerCount, int starForLevel, int starForLocation, int starTotal)
	{
		string column = (!win) ? "LoseCount" : "WinCount";
		Singleton<ApplicationStatistics>.Instance.Execute(string.Concat(new object[]
		{
			"INSERT OR IGNORE INTO ",
			ApplicationStatistics.TABLE.LEVELS.ToString(),
			" (Level) VALUES (",
			number,
			");UPDATE ",
			ApplicationStatistics.TABLE.LEVELS.ToString(),
			" SET ",
			column,
			" = ",
			column,
			" + 1 WHERE Level LIKE ",
			number
		}));
		// A win sends up to four events and passAll adds only Game_Repeate; a loss sends just
		// Level_lose.
		if (win)
		{
			if (!string.IsNullOrEmpty(APvDZ_Platform.flurry_key))
			{
				FlurryBinding.LogEvent("Level_win", new Dictionary<string, string>
				{
					{
						"lvl",
						(number + 1).ToString()
					},
					{
						"attempt",
						ApplicationStatistics.GetWinCount(number).ToString()
					}
				});
			}
			if (passAll && !string.IsNullOrEmpty(APvDZ_Platform.flurry_key))
			{
				FlurryBinding.LogEvent("Game_Repeate", new Dictionary<string, string>
				{
					{
						"lvl",
						(number + 1).ToString()
					},
					{
						"attempt",
						ApplicationStatistics.GetWinCount(number).ToString()
					}
				});
			}
			// Space-separated names of the bonuses used at least once this level, for example
			// "Airstrike First_Aid " when ids 0 and 2 were used, and empty when none were.
			string usedSpecs = string.Empty;
			if (ApplicationStatistics._specCount[0] > 0)
			{
				usedSpecs = usedSpecs + ApplicationStatistics._specNames[0] + " ";
			}
			if (ApplicationStatistics._specCount[1] > 0)
			{
				usedSpecs = usedSpecs + ApplicationStatistics._specNames[1] + " ";
			}
			if (ApplicationStatistics._specCount[2] > 0)
			{
				usedSpecs = usedSpecs + ApplicationStatistics._specNames[2] + " ";
			}
			if (!string.IsNullOrEmpty(APvDZ_Platform.flurry_key))
			{
				// Alongside fertelizerCount and the used-bonus list, each bonus's raw use count is
				// sent under its own name.
				FlurryBinding.LogEvent("Bag_lost", new Dictionary<string, string>
				{
					{
						"count",
						fertelizerCount.ToString()
					},
					{
						"lvl",
						(number + 1).ToString()
					},
					{
						"use",
						usedSpecs
					},
					{
						ApplicationStatistics._specNames[0],
						ApplicationStatistics._specCount[0].ToString()
					},
					{
						ApplicationStatistics._specNames[1],
						ApplicationStatistics._specCount[1].ToString()
					},
					{
						ApplicationStatistics._specNames[2],
						ApplicationStatistics._specCount[2].ToString()
					}
				});
			}
			if (!string.IsNullOrEmpty(APvDZ_Platform.flurry_key))
			{
				// "count" here is the level's win total read back from LEVELS, not a star count.
				FlurryBinding.LogEvent("LevelStars", new Dictionary<string, string>
				{
					{
						"count",
						ApplicationStatistics.GetWinCount(number).ToString()
					},
					{
						"lvl",
						(number + 1).ToString()
					},
					{
						"forLvl",
						starForLevel.ToString()
					},
					{
						"forLoc",
						starForLocation.ToString()
					},
					{
						"total",
						starTotal.ToString()
					}
				});
			}
		}
		else if (!string.IsNullOrEmpty(APvDZ_Platform.flurry_key))
		{
			FlurryBinding.LogEvent("Level_lose", new Dictionary<string, string>
			{
				{
					"lvl",
					(number + 1).ToString()
				},
				{
					"attempt",
					ApplicationStatistics.GetLoseCount(number).ToString()
				}
			});
		}
	}

	/// <summary>
	/// Counts starts of the zero level itself rather than through CountedEvent, with the id quoted
	/// inline. The event is tagged "Uniq" when the lifetime Count after this increment is at most
	/// 1, so the first recorded start is "Uniq" and later ones are "Other".
	/// </summary>
	public static void ZeroStart(string reason)
	{
		string eventId = "LevelZero_Start";
		Singleton<ApplicationStatistics>.Instance.Execute(string.Concat(new string[]
		{
			"INSERT OR IGNORE INTO ",
			ApplicationStatistics.TABLE.EVENT_COUNT.ToString(),
			" (Id) VALUES ('",
			eventId,
			"');UPDATE ",
			ApplicationStatistics.TABLE.EVENT_COUNT.ToString(),
			" SET Count = Count + 1, CountPerSession = CountPerSession + 1 WHERE Id LIKE '",
			eventId,
			"'"
		}));
		int count = Singleton<ApplicationStatistics>.Instance.ExecuteScalar(string.Concat(new string[]
		{
			"SELECT Count FROM ",
			ApplicationStatistics.TABLE.EVENT_COUNT.ToString(),
			" WHERE Id LIKE '",
			eventId,
			"'"
		}));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("Count", (count <= 1) ? "Uniq" : "Other");
		dictionary.Add("Reason", reason);
		if (!string.IsNullOrEmpty(APvDZ_Platform.flurry_key))
		{
			FlurryBinding.LogEvent(eventId, dictionary);
		}
	}

	/// <summary>
	/// Logs the end of the zero level without touching the database; each flag becomes "Yes" or
	/// "No".
	/// </summary>
	public static void ZeroEnd(int killEnemyCount, bool tomatoShot, bool cornShot)
	{
		if (!string.IsNullOrEmpty(APvDZ_Platform.flurry_key))
		{
			FlurryBinding.LogEvent("LevelZero_End", new Dictionary<string, string>
			{
				{
					"Kill_Enemy",
					killEnemyCount.ToString()
				},
				{
					"Switch_Tomato",
					(!tomatoShot) ? "No" : "Yes"
				},
				{
					"Switch_Corn",
					(!cornShot) ? "No" : "Yes"
				}
			});
		}
	}

	/// <summary>
	/// Win wrapper that passes the star values through unchanged.
	/// </summary>
	public static void WinLevel(int number, bool passAll, int fertelizerCount, int starForLevel, int starForLocation, int starTotal)
	{
		ApplicationStatistics.WinLoseLevel(true, number, passAll, fertelizerCount, starForLevel, starForLocation, starTotal);
	}

	public static int GetWinCount(int number)
	{
		return ApplicationStatistics.GetWinLoseCount(true, number);
	}

	/// <summary>
	/// Loss wrapper; the star arguments are fixed at 0.
	/// </summary>
	public static void LoseLevel(int number, bool passAll, int fertelizerCount)
	{
		ApplicationStatistics.WinLoseLevel(false, number, passAll, fertelizerCount, 0, 0, 0);
	}

	public static int GetLoseCount(int number)
	{
		return ApplicationStatistics.GetWinLoseCount(false, number);
	}

	/// <summary>
	/// Increments the lifetime and per-session counters of eventId, creating its row on first use,
	/// reads both back and adds them to the parameters as "count" and "countPerSession" before
	/// logging. The id is bound as a '?' parameter rather than spliced in. Because Dictionary.Add
	/// throws on a duplicate key, callers that add their own "lvl" pass needMaxLevel false, and no
	/// caller dictionary may already hold "count" or "countPerSession".
	/// </summary>
	private static void CountedEvent(string eventId, Dictionary<string, string> parameters = null, bool needMaxLevel = true)
	{
		Singleton<ApplicationStatistics>.Instance.Execute(string.Concat(new string[]
		{
			"INSERT OR IGNORE INTO ",
			ApplicationStatistics.TABLE.EVENT_COUNT.ToString(),
			" (Id) VALUES (?);UPDATE ",
			ApplicationStatistics.TABLE.EVENT_COUNT.ToString(),
			" SET Count = Count + 1, CountPerSession = CountPerSession + 1 WHERE Id LIKE ?"
		}), eventId);
		int count = Singleton<ApplicationStatistics>.Instance.ExecuteScalar(string.Concat(new string[]
		{
			"SELECT Count FROM ",
			ApplicationStatistics.TABLE.EVENT_COUNT.ToString(),
			" WHERE Id LIKE ?"
		}), eventId);
		int countPerSession = Singleton<ApplicationStatistics>.Instance.ExecuteScalar(string.Concat(new string[]
		{
			"SELECT CountPerSession FROM ",
			ApplicationStatistics.TABLE.EVENT_COUNT.ToString(),
			" WHERE Id LIKE ?"
		}), eventId);
		// Events sent with null, such as FB_connect, still get the two counters.
		if (parameters == null)
		{
			parameters = new Dictionary<string, string>();
		}
		parameters.Add("count", count.ToString());
		parameters.Add("countPerSession", countPerSession.ToString());
		if (needMaxLevel)
		{
			parameters.Add("lvl", (ApplicationStatistics.GetMaxLevel() + 1).ToString());
		}
		// The counters are updated even without an analytics key; only the logging is skipped.
		if (!string.IsNullOrEmpty(APvDZ_Platform.flurry_key))
		{
			FlurryBinding.LogEvent(eventId, parameters);
		}
	}

	public static void OpenOfferWall()
	{
		ApplicationStatistics.CountedEvent("OpenOfferWall", new Dictionary<string, string>
		{
			{
				"internet",
				Application.internetReachability.ToString()
			}
		}, true);
	}

	/// <summary>
	/// Adds to this level's tally for bonus id and logs a counted event whose id includes the bonus
	/// name, so id 0 gives "Bonus_use_Airstrike". id must index both arrays, and StartLevel must
	/// have run.
	/// </summary>
	public static void UseSpec(int id, int level)
	{
		ApplicationStatistics._specCount[id]++;
		ApplicationStatistics.CountedEvent("Bonus_use_" + ApplicationStatistics._specNames[id], new Dictionary<string, string>
		{
			{
				"lvl",
				(level + 1).ToString()
			}
		}, false);
	}

	public static void OpenNotEnought(string reason)
	{
		ApplicationStatistics.CountedEvent("Shown_popup_not_enought", new Dictionary<string, string>
		{
			{
				"reason",
				reason
			}
		}, true);
	}

	public static void NoMoreLives(string reason)
	{
		ApplicationStatistics.CountedEvent("Shown_no_more_lives", new Dictionary<string, string>
		{
			{
				"reason",
				reason
			}
		}, true);
	}

	public static void ClickBuyUpgrade(string what)
	{
		ApplicationStatistics.CountedEvent("Click_buy_upgrade", new Dictionary<string, string>
		{
			{
				"what",
				what
			}
		}, true);
	}

	public static void BoughtUpgrade(string what)
	{
		ApplicationStatistics.CountedEvent("Bought_upgrade", new Dictionary<string, string>
		{
			{
				"what",
				what
			}
		}, true);
		// After the purchase is counted, FirstBuy may log First_buy_after_purchase as well.
		ApplicationStatistics.FirstBuy(what);
	}

	public static void ClickBuyBonus(string what, string from)
	{
		ApplicationStatistics.CountedEvent("Click_buy_bonus", new Dictionary<string, string>
		{
			{
				"what",
				what
			},
			{
				"from",
				from
			}
		}, true);
	}

	public static void BoughtBonus(string what, string from)
	{
		ApplicationStatistics.CountedEvent("Bought_bonus", new Dictionary<string, string>
		{
			{
				"what",
				what
			},
			{
				"from",
				from
			}
		}, true);
		ApplicationStatistics.FirstBuy(what);
	}

	public static void ClickBuyContinue(int number)
	{
		// The 0-based level becomes 1-based here; needMaxLevel is false so CountedEvent does not
		// add a second "lvl" key.
		number++;
		ApplicationStatistics.CountedEvent("Click_buy_game_continue", new Dictionary<string, string>
		{
			{
				"lvl",
				number.ToString()
			}
		}, false);
		ApplicationStatistics.FirstBuy("Continue");
	}

	public static void BoughtContinue(string from, int number)
	{
		number++;
		ApplicationStatistics.CountedEvent("Bought_game_continue", new Dictionary<string, string>
		{
			{
				"from",
				from
			},
			{
				"lvl",
				number.ToString()
			}
		}, false);
		ApplicationStatistics.FirstBuy("Game_continue");
	}

	public static void ClickBuyCoins(string what, string from)
	{
		ApplicationStatistics.CountedEvent("Click_buy_coins", new Dictionary<string, string>
		{
			{
				"what",
				what
			},
			{
				"from",
				from
			}
		}, true);
	}

	public static void BoughtCoins(string what, string from)
	{
		ApplicationStatistics.CountedEvent("Bought_coins", new Dictionary<string, string>
		{
			{
				"what",
				what
			},
			{
				"from",
				from
			}
		}, true);
	}

	/// <summary>
	/// Logs First_buy_after_purchase only when a Bought_coins row exists and no
	/// First_buy_after_purchase row does yet. count(count) counts matching rows, at most 1 given
	/// the UNIQUE Id, and CountedEvent creates that row, so the event fires at most once per
	/// database file.
	/// </summary>
	private static void FirstBuy(string what)
	{
		if (Singleton<ApplicationStatistics>.Instance.ExecuteScalar("SELECT count(count) FROM `EVENT_COUNT` where Id = 'Bought_coins'") > 0 && Singleton<ApplicationStatistics>.Instance.ExecuteScalar("SELECT count(count) FROM `EVENT_COUNT` where Id = 'First_buy_after_purchase'") <= 0)
		{
			ApplicationStatistics.CountedEvent("First_buy_after_purchase", new Dictionary<string, string>
			{
				{
					"what",
					what
				}
			}, true);
		}
	}

	public static void OpenLocation(string reason, int number)
	{
		// Shifted to the 1-based number that is logged; reason is sent as "method".
		number++;
		ApplicationStatistics.CountedEvent("Open_location", new Dictionary<string, string>
		{
			{
				"method",
				reason
			},
			{
				"number",
				number.ToString()
			}
		}, false);
	}

	public static void RestoreLifes(string reason)
	{
		ApplicationStatistics.CountedEvent("Restore_lifes", new Dictionary<string, string>
		{
			{
				"method",
				reason
			}
		}, true);
	}

	public static void RestartLevel(string reason, int number)
	{
		number++;
		ApplicationStatistics.CountedEvent("Restart_level", new Dictionary<string, string>
		{
			{
				"method",
				reason
			},
			{
				"lvl",
				number.ToString()
			}
		}, false);
	}

	/// <summary>
	/// Maps a UI action to an event according to the menu it came from: PAUSE, MAIN_MENU,
	/// LOCATION_SELECT, or any other menu, where only the two share actions are counted. Within
	/// some actions, value picks the button, and combinations that match nothing log nothing.
	/// number is made 1-based first and is used only by the pause events.
	/// </summary>
	public static void Click(IF_ACTION action, int value, IF_MENU_ID menuId, int number)
	{
		number++;
		if (menuId != IF_MENU_ID.PAUSE)
		{
			if (menuId != IF_MENU_ID.MAIN_MENU)
			{
				if (menuId != IF_MENU_ID.LOCATION_SELECT)
				{
					switch (action)
					{
					case IF_ACTION.TWITTER:
						ApplicationStatistics.CountedEvent("Share", new Dictionary<string, string>
						{
							{
								"way",
								"TWITTER"
							}
						}, true);
						break;
					case IF_ACTION.FACEBOOK:
						ApplicationStatistics.CountedEvent("Share", new Dictionary<string, string>
						{
							{
								"way",
								"FACEBOOK"
							}
						}, true);
						break;
					}
				}
				else if (action == IF_ACTION.SCORES && value == 0)
				{
					// In the location select screen, SCORES with value 0 counts as a connect event
					// with no extra parameters.
					ApplicationStatistics.CountedEvent("FB_connect", null, true);
				}
			}
			else
			{
				// Main menu presses share one event id, told apart by "button". For RESTART the
				// value picks the button (3 ABOUT, 1 ACHIEVEMENTS, 0 PLAY), and only ACHIEVEMENTS
				// adds the max level.
				switch (action)
				{
				case IF_ACTION.SHOP:
					if (value == 0)
					{
						ApplicationStatistics.CountedEvent("Go_from_MainMenu", new Dictionary<string, string>
						{
							{
								"button",
								"SHOP"
							}
						}, false);
					}
					break;
				case IF_ACTION.SCORES:
					if (value == 2)
					{
						ApplicationStatistics.CountedEvent("Go_from_MainMenu", new Dictionary<string, string>
						{
							{
								"button",
								"FACEBOOK"
							}
						}, false);
					}
					break;
				case IF_ACTION.RESTART:
					if (value == 3)
					{
						ApplicationStatistics.CountedEvent("Go_from_MainMenu", new Dictionary<string, string>
						{
							{
								"button",
								"ABOUT"
							}
						}, false);
					}
					else if (value == 1)
					{
						ApplicationStatistics.CountedEvent("Go_from_MainMenu", new Dictionary<string, string>
						{
							{
								"button",
								"ACHIEVEMENTS"
							}
						}, true);
					}
					else if (value == 0)
					{
						ApplicationStatistics.CountedEvent("Go_from_MainMenu", new Dictionary<string, string>
						{
							{
								"button",
								"PLAY"
							}
						}, false);
					}
					break;
				case IF_ACTION.SOUND:
					ApplicationStatistics.CountedEvent("Go_from_MainMenu", new Dictionary<string, string>
					{
						{
							"button",
							"SOUND"
						}
					}, false);
					break;
				}
			}
		}
		else
		{
			// In the pause menu, RESTART with value 100 or 101 and PAUSE all log RESUME, while
			// SHOP and SOUND log their own button together with the level.
			switch (action)
			{
			case IF_ACTION.RESTART:
				if (value == 101)
				{
					ApplicationStatistics.CountedEvent("Pause", new Dictionary<string, string>
					{
						{
							"button",
							"RESUME"
						},
						{
							"lvl",
							number.ToString()
						}
					}, false);
				}
				else if (value == 100)
				{
					ApplicationStatistics.CountedEvent("Pause", new Dictionary<string, string>
					{
						{
							"button",
							"RESUME"
						},
						{
							"lvl",
							number.ToString()
						}
					}, false);
				}
				break;
			case IF_ACTION.SHOP:
				ApplicationStatistics.CountedEvent("Pause", new Dictionary<string, string>
				{
					{
						"button",
						"SHOP"
					},
					{
						"lvl",
						number.ToString()
					}
				}, false);
				break;
			case IF_ACTION.SOUND:
				ApplicationStatistics.CountedEvent("Pause", new Dictionary<string, string>
				{
					{
						"button",
						"SOUND"
					},
					{
						"lvl",
						number.ToString()
					}
				}, false);
				break;
			case IF_ACTION.PAUSE:
				ApplicationStatistics.CountedEvent("Pause", new Dictionary<string, string>
				{
					{
						"button",
						"RESUME"
					},
					{
						"lvl",
						number.ToString()
					}
				}, false);
				break;
			}
		}
	}

	public static void ToggleSound(int value)
	{
		// A value of 1 logs ON; any other value logs OFF.
		ApplicationStatistics.CountedEvent("Settings_changed_sound", new Dictionary<string, string>
		{
			{
				"value",
				(value != 1) ? "OFF" : "ON"
			}
		}, true);
	}

	public static void GoToShop(string way)
	{
		ApplicationStatistics.CountedEvent("Go_Shop", new Dictionary<string, string>
		{
			{
				"way",
				way
			}
		}, false);
	}

	public static void OpenMenu(IF_MENU_ID activeID, IF_MENU_ID activePopupID, IF_MENU_ID wasActiveID, IF_MENU_ID wasActivePopupID)
	{
		// Nothing is stored or logged when neither the screen nor the popup changed.
		if (wasActiveID == activeID && wasActivePopupID == activePopupID)
		{
			return;
		}
		ApplicationStatistics._activeID = activeID;
		ApplicationStatistics._activePopupID = activePopupID;
		// Leaving the main menu for a QUIT screen or popup counts as a QUIT press.
		if (wasActiveID == IF_MENU_ID.MAIN_MENU && (activeID == IF_MENU_ID.QUIT || activePopupID == IF_MENU_ID.QUIT))
		{
			ApplicationStatistics.CountedEvent("Go_from_MainMenu", new Dictionary<string, string>
			{
				{
					"button",
					"QUIT"
				}
			}, false);
		}
	}

	public void OnApplicationPause(bool pause)
	{
		// Only going into the background is counted; coming back logs nothing. The screen reported
		// is the last one OpenMenu stored.
		if (pause)
		{
			ApplicationStatistics.CountedEvent("Go_Out", new Dictionary<string, string>
			{
				{
					"way",
					ApplicationStatistics._activeID.ToString()
				},
				{
					"popup",
					ApplicationStatistics._activePopupID.ToString()
				},
				{
					"reason",
					"hide"
				}
			}, false);
		}
	}

	public void OnApplicationQuit()
	{
		// Same Go_Out event with reason "quit"; these counters are bumped here, while the
		// per-session reset happens in OnDestroy.
		ApplicationStatistics.CountedEvent("Go_Out", new Dictionary<string, string>
		{
			{
				"way",
				ApplicationStatistics._activeID.ToString()
			},
			{
				"popup",
				ApplicationStatistics._activePopupID.ToString()
			},
			{
				"reason",
				"quit"
			}
		}, false);
	}
}
