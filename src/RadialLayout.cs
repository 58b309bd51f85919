/*
 * Places the layout group's children on a circle of the given radius, spread evenly across
 * AngleRange degrees around CenterAngle. Both layout passes run the same positioning. AngleToIndex
 * maps an angle back to the nearest child slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RadialLayout : LayoutGroup {
  [field: SerializeField] public TextAlignment Alignment { get; set; } = TextAlignment.Center;
  [field: SerializeField] public float CenterAngle { get; set; }
  [field: SerializeField] public float AngleRange { get; set; } = 360;
  [field: SerializeField] public float Radius { get; set; } = 100;

  /// <summary>
  /// This is the fraction of one slot and of the range that shifts the arc. Center puts the middle
  /// of the spread on CenterAngle.
  /// </summary>
  private float offset => Alignment switch {
    TextAlignment.Left => -1,
    TextAlignment.Center => -0.5f,
    TextAlignment.Right => 0,
    _ => 0
  };

  public int LayoutChildCount => rectChildren.Count;
  public IReadOnlyList<RectTransform> LayoutChildren => rectChildren;

  public override void CalculateLayoutInputVertical() {
    CalculateLayoutInputHorizontal();
  }

  public override void SetLayoutHorizontal() {
    List<RectTransform> children = rectChildren;
    for (int i = 0; i < children.Count; i++) {
      RectTransform child = children[i];
      float angle = AngleTowards(i, children.Count);
      // Angle 0 points up, and 90 points right, because x uses sin and y uses cos.
      Vector2 dir = new Vector2(Mathf.Sin(angle * Mathf.PI / 180), Mathf.Cos(angle * Mathf.PI / 180));
      child.SetLocalPositionAndRotation(dir * Radius, Quaternion.identity);
    }
  }

  public float AngleTowards(int index, int count) {
    // Clamping to 1 avoids dividing by zero when there are no children.
    count = Mathf.Max(1, count);
    // For Center with 4 children and a range of 360, index 0 gives ((0+0.5)/4-0.5)*360 = -135,
    // followed by -45, 45 and 135, each added to CenterAngle.
    return ((index - offset) / count + offset) * AngleRange + CenterAngle;
  }

  public int AngleToIndex(float angle, int count) {
    // Inverts AngleTowards without CenterAngle, rounding to the nearest slot and wrapping with
    // modulo. For Center, range 360 and count 4, an angle of -135 gives round((-0.375+0.5)*4-0.5)
    // = 0.
    return Mathf.RoundToInt(((angle / Mathf.Max(1, AngleRange) - offset)) * count + offset) % count;
  }

  public override void SetLayoutVertical() {
    SetLayoutHorizontal();
  }
}
