/*
 * Builds a modal dialog over the whole screen: a translucent black layer, a black band holding a
 * title and a word-wrapped message, and up to two buttons. Each button's release is sent to one of
 * the two public callbacks. The left button shows cancelButtonText and calls onNoButtonClick. The
 * right button shows okButtonText and calls onYesButtonClick. A button is created only when its
 * text is non-empty.
 */
using UnityEngine;
using System;
using System.Text;

public class FDialog : FContainer
{
	public delegate void OnNoButtonClick ();

	public delegate void OnYesButtonClick ();

	public OnNoButtonClick onNoButtonClick;
	public OnYesButtonClick onYesButtonClick;

	public FDialog (string title, string message, string okButtonText = "", string cancelButtonText = "")
	{
		// Sorts the dialog above siblings with a lower sortZ.
		sortZ = 200;

		// Full-screen FButton at 0.59 alpha that dims everything behind the dialog.
		FButton greyQuad = new FButton ("WhiteSquare");
		greyQuad.SetColors (Color.black, Color.black);
		greyQuad.alpha = 0.59f;
		greyQuad.sprite.width = Futile.screen.width;
		greyQuad.sprite.height = Futile.screen.height;
		greyQuad.x = Futile.screen.halfWidth;
		greyQuad.y = Futile.screen.halfHeight;

		AddChild (greyQuad);
		FSprite bg = new FSprite ("WhiteSquare"); //The background for the quit popup
		bg.width = Futile.screen.width;
		// The band's height is the fraction GameConfig.kDialogHeight of the screen height.
		bg.height = Futile.screen.height*GameConfig.kDialogHeight;
		bg.x = Futile.screen.halfWidth;
		bg.y = Futile.screen.halfHeight;
		bg.color = Color.black;
		AddChild (bg);

		FLabel labelTitle = new FLabel (GameConfig.kFontName, title);
		labelTitle.x = Futile.screen.halfWidth;
		// Puts the title at the band's top edge, lowered by the label's own text height.
		labelTitle.y = Futile.screen.halfHeight + Futile.screen.height*GameConfig.kDialogHeight / 2 - labelTitle.textRect.height;
		labelTitle.scale = 0.75f;
		AddChild (labelTitle);

		//wrap
		message = WordWrap (message, 30);
		FLabel labelMessage = new FLabel (GameConfig.kFontName, message);
		labelMessage.x = Futile.screen.halfWidth;
		labelMessage.y = Futile.screen.halfHeight;
		labelMessage.scale = 0.6f;
		AddChild (labelMessage);

		if (!string.IsNullOrEmpty (cancelButtonText)) {

			FButton no = new FButton ("BlankRectangleButton");
			no.x = Futile.screen.halfWidth - no.sprite.width;
			// The y is measured from the screen bottom (band height fraction plus a quarter button
			// height), not from the band itself.
			no.y = Futile.screen.height * GameConfig.kDialogHeight + no.sprite.height / 4;
			AddChild (no);
			no.SignalRelease += HandleQuitNoButtonClick;

			FLabel labelNo = new FLabel (GameConfig.kFontName, cancelButtonText);
			labelNo.scale = 0.8f;
			no.AddChild (labelNo);
		}

		if (!string.IsNullOrEmpty (okButtonText)) {

			FButton yes = new FButton ("BlankRectangleButton");
			// With no cancel button the confirm button is centred; otherwise it sits one button
			// width right of centre, mirroring the cancel button on the left.
			if (string.IsNullOrEmpty (cancelButtonText)) {
				yes.x = Futile.screen.halfWidth;

			} else {
				yes.x = Futile.screen.halfWidth + yes.sprite.width;
			}
			yes.y = Futile.screen.height * GameConfig.kDialogHeight + yes.sprite.height / 4;
			AddChild (yes);
			yes.SignalRelease += HandleQuitYesButtonClick;

			FLabel labelYes = new FLabel (GameConfig.kFontName, okButtonText);
			labelYes.scale = 0.8f;
			yes.AddChild (labelYes);
		}
	}

	#region Signal Handlers

	private void HandleQuitNoButtonClick (FButton button)
	{
		if (onNoButtonClick != null) {
			onNoButtonClick ();
		}
	}

	private void HandleQuitYesButtonClick (FButton button)
	{

		if (onYesButtonClick != null) {
			onYesButtonClick ();
		}


	}

	#endregion

	//Format Dialog - tidier so that we do not have to have hardcoded newlines in strings
	public static string WordWrap (string text, int width)
	{
		// Splits text on Environment.NewLine and breaks each line at the last whitespace at or
		// before width characters. Every output line ends with a newline, including the last one.
		// Empty text gives an empty string. Example with width 5: "hello world" gives "hello", a
		// newline, then "world" and a newline. Width counts characters, not rendered size.
		int pos, next;
		StringBuilder sb = new StringBuilder ();

		// Lucidity check
		if (width < 1)
			return text;

		// Parse each line of text
		for (pos = 0; pos < text.Length; pos = next) {
			// Find end of line
			int eol = text.IndexOf (Environment.NewLine, pos);

			if (eol == -1) {
				next = eol = text.Length;
			} else {
				next = eol + Environment.NewLine.Length;
			}

			// Copy this line of text, breaking into smaller lines as needed
			if (eol > pos) {
				do {
					int len = eol - pos;

					if (len > width) {
						// BreakLine is only reached when len exceeds width, so pos + width still
						// lies inside the line.
						len = BreakLine (text, pos, width);
					}

					sb.Append (text, pos, len);
					sb.Append (Environment.NewLine);

					// Trim whitespace following break
					for (pos += len; pos < eol && char.IsWhiteSpace (text [pos]); pos++)
						;
				} while (eol > pos);
			} else
				sb.Append (Environment.NewLine);
			// Empty line
		}

		return sb.ToString ();
	}

	/// <summary>
	/// Locates position to break the given line so as to avoid
	/// breaking words.
	/// </summary>
	/// <param name="text">String that contains line of text</param>
	/// <param name="pos">Index where line of text starts</param>
	/// <param name="max">Maximum line length</param>
	/// <returns>The modified line length</returns>
	private static int BreakLine (string text, int pos, int max)
	{
		// Find last whitespace in line
		int i = max;
		// Starts at index max, one past the allowed length, so a space right after a full-length
		// word lets that word stay whole. For "hello world" with max 5, text[5] is a space, so the
		// result is 5.
		while (i >= 0 && !char.IsWhiteSpace (text [pos + i]))
			i--;

		// If no whitespace found, break at maximum length
		if (i < 0)
			return max;

		// Find start of whitespace
		while (i >= 0 && char.IsWhiteSpace (text [pos + i]))
			i--;

		// Return length of text before whitespace
		return i + 1;
	}
}
