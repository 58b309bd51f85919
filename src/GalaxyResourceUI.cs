/*
 * Each frame writes the active galaxy's settler contingent and collected research into two text
 * fields. The values are wrapped in a monospace tag, and research falls back to the default value
 * when no entry exists.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class GalaxyResourceUI : MonoBehaviour
{

    [SerializeField] private TMP_Text settlerValue;
    
    [SerializeField] private TMP_Text metaResourceValue;
    
    private const string Template = "<mspace=.6em>{0}</mspace>"; 
    // Update is called once per frame
    void Update()
    {
        settlerValue.text = string.Format(Template, Galaxy.ActiveGalaxy.SettlerContingent.ToString());

        metaResourceValue.text = string.Format(Template, Galaxy.ActiveGalaxy.CollectedResources.GetValueOrDefault(Resource.RESEARCH).ToString());
    }
}
