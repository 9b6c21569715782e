/*
 * Builds a feed-dialog query string from the post's fields and opens it through the engine's URL
 * call.
 */
using System;
using UnityEngine;

public static class Facebook
{
	/// <summary> Opens the share dialog for the given post, every argument escaped. </summary>
	public static void OpenFacebookShare(string _AppId, string _Link, string _Picture, string _Name, string _Caption, string _Description, string _RedirectUri)
	{
		// Uri.EscapeDataString percent-encodes each value, so an ampersand or equals sign inside a
		// field cannot break it into extra query parameters.
		Application.OpenURL("https://www.facebook.com/dialog/feed?app_id=" + Uri.EscapeDataString(_AppId)
			+ "&link=" + Uri.EscapeDataString(_Link)
			+ "&picture=" + Uri.EscapeDataString(_Picture)
			+ "&name=" + Uri.EscapeDataString(_Name)
			+ "&caption=" + Uri.EscapeDataString(_Caption)
			+ "&description=" + Uri.EscapeDataString(_Description)
			+ "&redirect_uri=" + Uri.EscapeDataString(_RedirectUri));
	}
}
