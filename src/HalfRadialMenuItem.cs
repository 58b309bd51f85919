/*
 * Holds one half-radial menu entry: its icon, callbacks for selection, deselection and click, and
 * whether it is interactable.
 */
using System;

using UnityEngine;

[Serializable]
public struct HalfRadialMenuItem {
	public Sprite Icon;
	public Action OnSelected;
	public Action OnDeselected;
	public Action OnClicked;

	public bool Interactable;
}
