/// <summary>
/// Decides, from a progress counter saved in PlayerPrefs, whether finishing a level should prompt a
/// rate-us alert, shows it, and stops prompting once the player chooses to rate.
/// </summary>
public static class Review_APvDZ
{
	private static string _KEY_REVIEW = "APvDZ_Reviw";

	private static int _step { get { return UnityEngine.PlayerPrefs.GetInt (_KEY_REVIEW, 1); } set { UnityEngine.PlayerPrefs.SetInt (_KEY_REVIEW, value); UnityEngine.PlayerPrefs.Save (); } }

	public static bool MustShow (int number)
	{
		if (string.IsNullOrEmpty (APvDZ_Platform.review_link))
			return false;
		
		// The stored step minus one is the first array index still eligible, so the default step
		// of 1 scans the whole array.
		int i = _step - 1;
		if (i >= 0 && i < APvDZ_Platform.review_level_numbers.Length)
		{
			for (int q = i; q < APvDZ_Platform.review_level_numbers.Length; q++)
			{
				if (number + 1 == APvDZ_Platform.review_level_numbers[q])
				{
					_step = q + 1;
					return true;
				}
			}
		}
		return false;
	}

	public static void Leave (int number = 0)
	{
		UnityEngine.Debug.Log ("Review_APvDZ " + number);
		if (MustShow (number))
		{
			UnityEngine.Debug.LogWarning ("Review_APvDZ SHOW");
			// Moves the step past the matched entry: a match at index 0 leaves step 2, so the next
			// scan starts at index 1.
			_step = _step + 1;
			string[] txt = LocalizedTexts.GetValue (TEXT_ID.RATE_US).Split ('\n');
			UnityEngine.Debug.Log (AMAlerts.Show (txt [0], txt [1], new System.String[] { LocalizedTexts.GetValue(TEXT_ID.LATER), LocalizedTexts.GetValue(TEXT_ID.RATE) }, ReviewCallback));
		}
	}

	public static void ReviewCallback (int index)
	{
		UnityEngine.Debug.Log ("Review_APvDZ ClickedButtonAtIndex " + index);
		if (index == 1)
		{
			UnityEngine.Application.OpenURL (APvDZ_Platform.review_link);
			// Step 0 makes the starting index -1, so MustShow returns false from then on.
			_step = 0;
		}
	}
}
