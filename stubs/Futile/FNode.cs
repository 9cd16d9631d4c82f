/*
 * Replacement for Futile's display tree (FNode, FContainer, FStage, FSprite, FLabel, FLetterQuad)
 * and its enablers, written from the game's calls. Positions are in points; rotation is in
 * degrees, clockwise; a container draws its children in order, by sortZ when asked to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FNode {
	public float x { get; set; }
	public float y { get; set; }
	public float scaleX { get; set; }
	public float scaleY { get; set; }
	public float rotation { get; set; }
	/// <summary>
	/// Only stored in this stub: nothing multiplies it through the containers or draws with it,
	/// whereas Futile combines each node's alpha with its containers' when rendering.
	/// </summary>
	public float alpha { get; set; }
	public bool isVisible = true;
	public int sortZ;
	public object data;

	protected FStage _stage;
	List<FNodeEnabler> _enablers = new List<FNodeEnabler> ();
	internal int depth; // place in draw order across all stages

	public FNode () {
		scaleX = scaleY = alpha = 1;
	}

	public FContainer container { get; internal set; }

	public float scale {
		get { return scaleX; }
		set { scaleX = scaleY = value; }
	}

	public Vector2 GetPosition () {
		return new Vector2 (x, y);
	}

	public Vector2 LocalToGlobal (Vector2 point) {
		for (FNode node = this; node != null; node = node.container) {
			float radians = -node.rotation * Mathf.Deg2Rad, sx = point.x * node.scaleX, sy = point.y * node.scaleY;
			point = new Vector2 (node.x + sx * (float)Math.Cos (radians) - sy * (float)Math.Sin (radians),
				node.y + sx * (float)Math.Sin (radians) + sy * (float)Math.Cos (radians));
		}
		return point;
	}

	public Vector2 GlobalToLocal (Vector2 point) {
		if (container != null) {
			point = container.GlobalToLocal (point);
		}
		float radians = rotation * Mathf.Deg2Rad, dx = point.x - x, dy = point.y - y;
		return new Vector2 ((dx * (float)Math.Cos (radians) - dy * (float)Math.Sin (radians)) / scaleX,
			(dx * (float)Math.Sin (radians) + dy * (float)Math.Cos (radians)) / scaleY);
	}

	public Vector2 GetLocalMousePosition () {
		Vector3 mouse = Input.mousePosition;
		return GlobalToLocal (new Vector2 (mouse.x, mouse.y) * (1 / Futile.displayScale) - Futile.origin);
	}

	public bool IsAncestryVisible () {
		for (FNode node = this; node != null; node = node.container) {
			if (!node.isVisible) return false;
		}
		return true;
	}

	public void ListenForUpdate (Action handler) {
		AddEnabler (new FNodeEnablerForUpdate (handler));
	}

	// The player's screen never changes size, so a resize handler is never called.
	public void ListenForResize (Action<bool> handler) {
	}

	protected void AddEnabler (FNodeEnabler enabler) {
		_enablers.Add (enabler);
		if (_stage != null) enabler.Connect ();
	}

	protected void RemoveEnabler (FNodeEnabler enabler) {
		if (_enablers.Remove (enabler) && _stage != null) enabler.Disconnect ();
	}

	internal virtual void HandleAddedToStage (FStage stage) {
		_stage = stage;
		foreach (FNodeEnabler enabler in _enablers) enabler.Connect ();
	}

	internal virtual void HandleRemovedFromStage () {
		foreach (FNodeEnabler enabler in _enablers) enabler.Disconnect ();
		_stage = null;
	}

	internal virtual void Renumber (ref int nextDepth) {
		depth = nextDepth++;
	}
}

// Connects a node to a service while the node is on a stage.
public class FNodeEnabler {
	public virtual void Connect () {
	}

	public virtual void Disconnect () {
	}
}

public class FNodeEnablerForUpdate : FNodeEnabler {
	Action _handler;

	public FNodeEnablerForUpdate (Action handler) {
		_handler = handler;
	}

	public override void Connect () {
		Futile.AddUpdateListener (_handler);
	}

	public override void Disconnect () {
		Futile.RemoveUpdateListener (_handler);
	}
}

public class FNodeEnablerForSingleTouch : FNodeEnabler {
	FSingleTouchableInterface _touchable;

	public FNodeEnablerForSingleTouch (FSingleTouchableInterface touchable) {
		_touchable = touchable;
	}

	public override void Connect () {
		Futile.touchManager.AddSingleTouchTarget (_touchable);
	}

	public override void Disconnect () {
		Futile.touchManager.RemoveSingleTouchTarget (_touchable);
	}
}

public class FContainer : FNode {
	protected List<FNode> _childNodes = new List<FNode> ();
	public bool shouldSortByZ;

	public void AddChild (FNode node) {
		if (node.container != null) {
			node.container.RemoveChild (node);
		}
		_childNodes.Add (node);
		node.container = this;
		if (_stage != null) node.HandleAddedToStage (_stage);
	}

	public void RemoveChild (FNode node) {
		if (node.container != this) {
			return;
		}
		if (_stage != null) node.HandleRemovedFromStage ();
		_childNodes.Remove (node);
		node.container = null;
	}

	internal IEnumerable<FNode> DrawOrder () {
		return shouldSortByZ ? _childNodes.OrderBy (node => node.sortZ).ToList () : _childNodes.ToList ();
	}

	internal override void HandleAddedToStage (FStage stage) {
		base.HandleAddedToStage (stage);
		foreach (FNode node in _childNodes.ToArray ()) node.HandleAddedToStage (stage);
	}

	internal override void HandleRemovedFromStage () {
		base.HandleRemovedFromStage ();
		foreach (FNode node in _childNodes.ToArray ()) node.HandleRemovedFromStage ();
	}

	internal override void Renumber (ref int nextDepth) {
		base.Renumber (ref nextDepth);
		foreach (FNode node in DrawOrder ()) node.Renumber (ref nextDepth);
	}
}

// A root of the display tree; Futile draws its stages in the order they were added.
public class FStage : FContainer {
	public string name;
	public int layer;

	public FStage (string name) {
		this.name = name;
		_stage = this;
	}
}

/// <summary>
/// No mesh is built or drawn for this sprite in the stub, whereas Futile's FSprite renders its
/// element through the stage's render layers.
/// </summary>
public class FSprite : FNode {
	public FAtlasElement element;
	public Color color = Color.white;
	public float anchorX { get; set; }
	public float anchorY { get; set; }

	public FSprite (string elementName) {
		element = Futile.atlasManager.GetElementWithName (elementName);
		anchorX = anchorY = 0.5f;
	}

	public float width {
		get { return scaleX * element.width; }
		set { scaleX = value / element.width; }
	}

	public float height {
		get { return scaleY * element.height; }
		set { scaleY = value / element.height; }
	}

	// The element's rectangle round the anchor, before the sprite's own scale.
	public Rect localRect {
		get { return new Rect (-anchorX * element.width, -anchorY * element.height, element.width, element.height); }
	}
}

public struct FLetterQuad {
	public Rect rect;
}

public class FLabel : FNode {
	FFont _font;
	string _text;
	FLabelAlignment _alignment = FLabelAlignment.Center;
	FLetterQuadLine[] _lines;
	Rect _textRect;
	public Color color = Color.white;

	public FLabel (string fontName, string text) {
		_font = Futile.atlasManager.GetFontWithName (fontName);
		this.text = text;
	}

	public string text {
		get { return _text; }
		set {
			_text = value;
			Layout ();
		}
	}

	public FLabelAlignment alignment {
		get { return _alignment; }
		set {
			_alignment = value;
			Layout ();
		}
	}

	// The laid-out text's bounds, before the label's own scale.
	public Rect textRect {
		get { return _textRect; }
	}

	// Lines stack round y = 0; each line lies right of x (Left), left of it (Right) or round it.
	void Layout () {
		// Letters advance by their advance alone, with no kerning, whereas Futile's labels apply
		// the font's kerning pairs between letters.
		string[] lineTexts = _text.Split ('\n');
		_lines = new FLetterQuadLine[lineTexts.Length];
		float top = lineTexts.Length * _font.lineHeight / 2 + _font.offsetY;
		float left = 0, right = 0;
		for (int i = 0; i < lineTexts.Length; i++) {
			float width = 0;
			foreach (char letter in lineTexts [i]) width += _font.GetAdvance (letter);
			float letterX = _font.offsetX + (_alignment == FLabelAlignment.Right ? -width : _alignment == FLabelAlignment.Left ? 0 : -width / 2);
			float lineY = top - (i + 1) * _font.lineHeight;
			_lines [i].bounds = new Rect (letterX, lineY, width, _font.lineHeight);
			_lines [i].letterCount = lineTexts [i].Length;
			_lines [i].quads = new FLetterQuad[lineTexts [i].Length];
			for (int j = 0; j < lineTexts [i].Length; j++) {
				_lines [i].quads [j].rect = new Rect (letterX, lineY, _font.GetAdvance (lineTexts [i] [j]), _font.lineHeight);
				letterX += _lines [i].quads [j].rect.width;
			}
			left = i == 0 ? _lines [i].bounds.xMin : Math.Min (left, _lines [i].bounds.xMin);
			right = i == 0 ? _lines [i].bounds.xMax : Math.Max (right, _lines [i].bounds.xMax);
		}
		_textRect = new Rect (left, top - lineTexts.Length * _font.lineHeight, right - left, lineTexts.Length * _font.lineHeight);
	}
}
