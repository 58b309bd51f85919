/*
 * Types localized text entries into one of several TMP_Text targets, one character at a time, with
 * a tick sound per character. A caller picks the target with setTextToAnimateIndex and starts an
 * entry by integer key with animateText. The coroutine first sets the active language's font on
 * every target, then either clears the target or starts a new line, and appends characters with a
 * longer pause after line breaks. Only one entry types at a time, and requests made meanwhile are
 * dropped. OnFinished is raised only through TriggerFinish, never by the coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class TextAnimation : MonoBehaviour
{
    /// <summary>
    /// Every target gets the font update; only the one at textMeshToAnimationIdx receives text.
    /// </summary>
    [SerializeField] private List<TMP_Text> textMesh;
    [SerializeField] private float timePerLetter = .1f;
    [SerializeField] private float timePerNewLine = .5f;
    /// <summary>
    /// Read again at every typing step, so changing it mid-animation sends the remaining characters
    /// to another target.
    /// </summary>
    private int textMeshToAnimationIdx = 0;

    public UnityEvent OnFinished;

    /// <summary>
    /// Stores the translation key and resolves it on every Text read, so the language active at
    /// read time is used.
    /// </summary>
    public class TextAnimationEntry
    {
        private readonly string text;
        private readonly bool clearTextOnStart;

        public string Text => Translation.Translate(text);
        public bool ClearTextOnStart => clearTextOnStart;

        public TextAnimationEntry(string text, bool clearTextOnStart)
        {
            this.text = text;
            this.clearTextOnStart = clearTextOnStart;
        }
    }

    [SerializeField] private AudioSource tickSound;

    /// <summary>
    /// Keys are the ids passed to animateText. Entries marked true clear the target before typing;
    /// entries marked false continue on a new line below the existing text.
    /// </summary>
    private readonly Dictionary<int, TextAnimationEntry> entries = new Dictionary<int, TextAnimationEntry>()
        {
            // Intro
            {10, new TextAnimationEntry("$UI/GalaxyView/Intro/booting_control_system",true)},
            {20, new TextAnimationEntry("$UI/GalaxyView/Intro/checking_ship_state",true)},
            {24, new TextAnimationEntry("$UI/GalaxyView/Intro/ship_name",false)},
            {27, new TextAnimationEntry("$UI/GalaxyView/Intro/ship_type",false)},
            {30, new TextAnimationEntry("$UI/GalaxyView/Intro/settlers_on_board",false)},
            {40, new TextAnimationEntry("$UI/GalaxyView/Intro/checking_route",false)},
            {50, new TextAnimationEntry("$UI/GalaxyView/Intro/time_to_target",false)},
            {60, new TextAnimationEntry("$UI/GalaxyView/Intro/alert",false)},
            {70, new TextAnimationEntry("$UI/GalaxyView/Intro/collision",false)},
            {80, new TextAnimationEntry("$UI/GalaxyView/Intro/impact",false)},
            {90, new TextAnimationEntry("$UI/GalaxyView/Intro/damage_text",true)},
            {100, new TextAnimationEntry("$UI/GalaxyView/Intro/rebooting",true)},
            {110, new TextAnimationEntry("$UI/GalaxyView/Intro/rebooting_complete",false)},
            {120, new TextAnimationEntry("$UI/GalaxyView/Intro/scanning_damage",false)},
            {130, new TextAnimationEntry("$UI/GalaxyView/Intro/registered_massive_overheating",false)},
            {140, new TextAnimationEntry("$UI/GalaxyView/Intro/overheating_part1",false)},
            {150, new TextAnimationEntry("$UI/GalaxyView/Intro/overheating_part2",false)},
            {160, new TextAnimationEntry("$UI/GalaxyView/Intro/overheating_part3",false)},
            {170, new TextAnimationEntry("$UI/GalaxyView/Intro/overheating_part4",false)},
            {180, new TextAnimationEntry("$UI/GalaxyView/Intro/ejecting_reactor",false)},
            {190, new TextAnimationEntry("$UI/GalaxyView/Intro/ejecting_sensors",false)},
            {200, new TextAnimationEntry("$UI/GalaxyView/Intro/ejecting_reproduction",false)},
            {210, new TextAnimationEntry("$UI/GalaxyView/Intro/ejecting_navigation",false)},
            {220, new TextAnimationEntry("$UI/GalaxyView/Intro/tracking_ejected_parts",false)},

            {230, new TextAnimationEntry("$UI/GalaxyView/Intro/awaking_emergency_crew",true)},
            {240, new TextAnimationEntry("$UI/GalaxyView/Intro/task",true)},
            {250, new TextAnimationEntry("$UI/GalaxyView/Intro/booting_mission_control",true)},
            {260, new TextAnimationEntry("$UI/GalaxyView/Intro/entering_mission_control_mode",true)},



            {500, new TextAnimationEntry("$UI/Excursion/Intro/part1",true)},
            {510, new TextAnimationEntry("$UI/Excursion/Intro/part2",false)},
            {520, new TextAnimationEntry("$UI/Excursion/Intro/part3",false)},
            {530, new TextAnimationEntry("$UI/Excursion/Intro/part4",false)},

            {600, new TextAnimationEntry("$UI/Excursion/GameOver/part1",true)},
            {610, new TextAnimationEntry("$UI/Excursion/GameOver/part2",false)},
            {620, new TextAnimationEntry("$UI/Excursion/GameOver/part3",false)},

            //outro
            {705, new TextAnimationEntry("$outro/mission_successful",true)},
            {710, new TextAnimationEntry("$outro/credits",true)},
            {715, new TextAnimationEntry("$outro/credits/productionLead",true)},
            {720, new TextAnimationEntry("$outro/credits/programming",true)},
            {725, new TextAnimationEntry("$outro/credits/publishing",true)},
            {730, new TextAnimationEntry("$outro/credits/gameDesign",true)},
            {735, new TextAnimationEntry("$outro/credits/music",true)},
            {740, new TextAnimationEntry("$outro/credits/models",true)},





        };

    public Dictionary<int, TextAnimationEntry> Entries => entries;

    private WaitForSeconds _waitPerLetter;
    private WaitForSeconds _waitPerNewLine;

    private void Awake()
    {
        // Built once, so changing timePerLetter or timePerNewLine after Awake does not change the
        // waits.
        _waitPerLetter = new WaitForSeconds(timePerLetter);
        _waitPerNewLine = new WaitForSeconds(timePerNewLine);
    }

    private TextAnimationEntry _currentEntry = null;
    private Coroutine _animationCoroutine;

    public void animateText(int key)
    {
        // _currentEntry is non-null only while the coroutine runs, so overlapping requests are
        // dropped instead of queued.
        if (_currentEntry != null)
        {
            return;
        }

        // A key missing from entries makes the indexer throw KeyNotFoundException.
        _animationCoroutine = StartCoroutine(animateTextCoroutine(entries[key]));
    }

    private int _letterIdx = 0;

    public void setTextToAnimateIndex(int index)
    {
        textMeshToAnimationIdx = index;
    }
    
    /// <summary>
    /// Raises OnFinished on demand; typing never triggers it by itself.
    /// </summary>
    public void TriggerFinish()
    {
        OnFinished.Invoke();
    }

    private IEnumerator animateTextCoroutine(TextAnimationEntry entry)
    {
        // set font
        for (int i = 0; i < textMesh.Count; i++)
        {
            // The font is fetched each time an entry starts, so a language switch between entries
            // takes effect.
            textMesh[i].font = TranslationConfig.Instance.getFontForActiveLanguage();
        }

        _currentEntry = entry;

        _letterIdx = 0;

        if (entry.ClearTextOnStart)
        {
            textMesh[textMeshToAnimationIdx].text = "";
        }
        else
        {
            // Appending entries start on a fresh line; e.g. existing text "A" becomes "A\n" before
            // typing begins.
            textMesh[textMeshToAnimationIdx].text += "\n";
        }

        // entry.Text is translated again on each check and each Substring; the loop ends once
        // _letterIdx reaches the translated length.
        while (_letterIdx < entry.Text.Length)
        {
            string letter = entry.Text.Substring(_letterIdx, 1);
            textMesh[textMeshToAnimationIdx].text += letter;
            _letterIdx++;
            tickSound.Play();

            // A \r or \n waits timePerNewLine, any other character waits timePerLetter; e.g.
            // "ab\ncd" at the defaults takes 0.1+0.1+0.5+0.1+0.1 = 0.9 s.
            yield return letter.Replace("\r", "\n").Equals("\n") ? _waitPerNewLine : _waitPerLetter;
        }

        // Clearing this lets animateText start the next entry.
        _currentEntry = null;
    }
}
