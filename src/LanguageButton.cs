/*
 * A button that cycles the language setting through the available languages, wrapping after the
 * last one.
 */
using System.Linq;
using TMPro;
using UnityEngine;

public class LanguageButton : MonoBehaviour
{
    [SerializeField] private TMP_Text Text;

    private int index;
    // Start is called before the first frame update
    void Start()
    {
        // Shows the stored key; a key not in the list gives index -1, so the first Cycle picks
        // index 0.
        index = Translation.Languages.ToList().IndexOf(Text.text = GameSettings.LanguageKey.Value);
    }

    public void Cycle()
    {
        index++;
        index %= Translation.Languages.Count;
        Text.text = GameSettings.LanguageKey.Value = Translation.Languages[index];
    }
}
