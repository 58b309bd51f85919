/*
 * Shows whether the planet at `index` still has an uncollected piece. On enable and on every
 * language change, it swaps the mesh material between Collected and Missing and writes a
 * translated status that includes the planet name. The language handler is added in Start and
 * removed in OnDestroy.
 */
using UnityEngine;

public class ShipPart : MonoBehaviour {

    [SerializeField] private Material Collected, Missing;
    [SerializeField] private MeshRenderer mr;
    [SerializeField] private TranslateTextmeshPro title;
    [SerializeField] private TranslateTextmeshPro status;
    
    [SerializeField, TranslationKey] private string statusText, statusFound, statusMissing;

    public int index;
    
    private void Start()
    {
        GameSettings.LanguageKey.OnChanged += OnLanguageChanged;
    }

    private void OnLanguageChanged(string language)
    {
        setValues();
    }

    private void OnEnable() {
        setValues();
    }

    private void OnDestroy()
    {
        GameSettings.LanguageKey.OnChanged -= OnLanguageChanged;
    }

    private void setValues() {
        var isCollected = !Galaxy.ActiveGalaxy.DEMOPlanets[index].HasUncollectedPiece;
        var targetName = Galaxy.ActiveGalaxy.DEMOPlanets[index].Name;
        mr.material = isCollected ? Collected : Missing;
        status.setText(statusText, Translation.Translate(isCollected ? statusFound : statusMissing), targetName);
    }
    
    
}
