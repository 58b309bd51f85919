using TMPro;
using UnityEngine;

/// <summary>
/// A resource icon with an amount, and the maximum behind it when there is one.
/// </summary>
public class ResourceText : MonoBehaviour
{
    [SerializeField] private ResourceIcon icon;
    [SerializeField] private TMP_Text text;

    private string current;
    private string max;

    public Resource Resource
    {
        set => icon.Resource = value;
    }

    public string Current
    {
        set
        {
            current = value;
            Refresh();
        }
    }

    /// <summary>
    /// Null shows the amount alone.
    /// </summary>
    public string Max
    {
        set
        {
            max = value;
            Refresh();
        }
    }

    private void Refresh()
    {
        text.text = max == null ? current : current + "/" + max;
    }
}
