using UnityEngine;

/// <summary>
/// One page of a tabbed view; the tabs of a view share a parent and one of them is shown at a time.
/// </summary>
public class Tab : MonoBehaviour
{
    /// <summary>
    /// Shows this tab and hides the other tabs under the same parent.
    /// </summary>
    public virtual void Select()
    {
        foreach (var tab in transform.parent.GetComponentsInChildren<Tab>(true))
        {
            if (tab != this)
            {
                tab.gameObject.SetActive(false);
            }
        }
        gameObject.SetActive(true);
    }
}
