/*
 * Handles a newsletter sign-up. A valid address disables the button and starts a coroutine that
 * looks up that email in a REST backend's newsletter class, creates a record if none exists, and
 * reports the outcome in an alert that hides after two seconds.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class EmailSubscriber : MonoBehaviour
{
	public InputField emailInputField;
	public Button subscribeButton;
	public GameObject alertImage;
	public Text alertText;
	public string serverUrl = "https://parseapi.back4app.com";

	public void OnClickSubscribeButton()
	{
		if (IsValidEmail(emailInputField.text))
		{
			subscribeButton.interactable = false;
			StartCoroutine(Subscribe(emailInputField.text));
		}
		else
		{
			ShowAlert("Wrong email!", Color.red);
		}
	}

	private IEnumerator Subscribe(string email)
	{
		// The email is escaped and embedded in a where filter, which is then URL-escaped for the
		// query string.
		string whereJson = "{\"email\":\"" + EscapeJson(email) + "\"}";
		var www = UnityWebRequest.Get(serverUrl + "/classes/newsletter?where=" + WWW.EscapeURL(whereJson));
		www.SetRequestHeader("X-Parse-Application-Id", "YOUR_PARSE_APPLICATION_ID");
		www.SetRequestHeader("X-Parse-REST-API-Key", "YOUR_PARSE_REST_API_KEY");
		www.SetRequestHeader("Content-Type", "application/json");
		
		yield return www.Send();
		
		if (www.isError)
		{
			Debug.Log(www.error);
			ShowAlert("There is no Internet connection", new Color32(225, 116, 0, 0xff));
		}
		else
		{
			// Only this exact body counts as no match; any other successful response is treated as
			// already subscribed.
			if (www.downloadHandler.text == "{\"results\":[]}")
			{
				string postData = "{\"email\":\"" + EscapeJson(email) + "\" ,\"type\":\"ForgottenWarrior\"}";

				var postWww = new UnityWebRequest(serverUrl + "/classes/newsletter", "POST");
				postWww.SetRequestHeader("X-Parse-Application-Id", "YOUR_PARSE_APPLICATION_ID");
				postWww.SetRequestHeader("X-Parse-REST-API-Key", "YOUR_PARSE_REST_API_KEY");
				postWww.SetRequestHeader("Content-Type", "application/json");
				postWww.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData));
				postWww.downloadHandler = new DownloadHandlerBuffer();
				postWww.Send();

				emailInputField.text = string.Empty;
				ShowAlert("Thank you! You will be notified soon.", Color.black);
			}
			else
			{
				ShowAlert("This email is already subscribed!", new Color32(225, 116, 0, 0xff));
			}
		}

		subscribeButton.interactable = true;
	}

	/// <summary>
	/// Backslashes are doubled before quotes are escaped, so the backslash added before a quote is
	/// not doubled again; for example, input a"b becomes a\"b.
	/// </summary>
	private static string EscapeJson(string value)
	{
		return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
	}

	private void ShowAlert(string alertMsg, Color msgColor)
	{
		alertText.color = msgColor;
		alertText.text = alertMsg;
		alertImage.SetActive(true);
		StartCoroutine(HideAlert());
	}

	private IEnumerator HideAlert()
	{
		yield return new WaitForSeconds(2);
		alertImage.SetActive(false);
	}

	/// <summary>
	/// Requires a local part that is either quoted or dotted with no leading, trailing or doubled
	/// dot. The domain must start and end with a letter or digit and end in a letter-bounded
	/// suffix. Case is ignored.
	/// </summary>
	private static Regex CreateValidEmailRegex()
	{
		string validEmailPattern = @"^(?!\.)(""([^""\r\\]|\\[""\r\\])*""|"
			+ @"([-a-z0-9!#$%&'*+/=?^_`{|}~]|(?<!\.)\.)*)(?<!\.)"
			+ @"@[a-z0-9][\w\.-]*[a-z0-9]\.[a-z][a-z\.]*[a-z]$";
		
		return new Regex(validEmailPattern, RegexOptions.IgnoreCase);
	}
	
	internal static bool IsValidEmail(string email)
	{
		return ValidEmailRegex.IsMatch(email);
	}

	/// <summary>
	/// Built once when the type is initialized and shared by every IsValidEmail call.
	/// </summary>
	private static Regex ValidEmailRegex = CreateValidEmailRegex();
}
