/*
 * Holds all the on-screen text for one language, grouped into four serializable structs.
 * DictionaryManager keeps one asset per language and exposes the active one as Current, and
 * display scripts read its public fields directly.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dictionnaire de texte modifiable.
/// </summary>
[ShowOdinSerializedPropertiesInInspector]
[CreateAssetMenu(fileName = "Dictionary", menuName = "Dictionary", order = 1)]
public class Dictionary : SerializedScriptableObject
{
    /// <summary>
    /// Prompt texts for the interaction layout. CannotInteract is shown when the layout is not the
    /// use layout.
    /// </summary>
    [System.Serializable]
    public struct Interactions
    {
        public string CannotInteract;
        public string CloseDoor;
        public string OpenDoor;
        public string Grab;
        public string Drop;
        public string SwitchOn;
        public string SwitchOff;
        public string Button;
        public string LearnFrench;
        public string LearnEnglish;
    }

    /// <summary>
    /// Prompt texts for the use layout. CannotUse is its refusal message.
    /// </summary>
    [System.Serializable]
    public struct Usages
    {
        public string CannotUse;
        public string TVRemote;
        public string EntryDoor;
        public string WaterBottle;
        public string SwitchOnAirDryer;
        public string SwitchOffAirDryer;
    }

    [System.Serializable]
    public struct Misc
    {
        public string DoorSurchauffeMessage;
        /// <summary>
        /// Used as a prefix: SurchauffeIndicator appends the rounded percentage and a "%" sign to
        /// it.
        /// </summary>
        public string DoorSurchauffePercentageMessage;
        public string FirstDoorMessage;
        public string PlantInfoPaperMessage;
        public string PaperMessage;
        public string EndMessage;
    }

    /// <summary>
    /// Both lines are copied into the start menu labels every frame.
    /// </summary>
    [System.Serializable]
    public struct Menu
    {
        public string StartMenuText1;
        public string StartMenuText2;
    }

    public Interactions interactions;
    public Usages usages;
    public Misc misc;
    public Menu menu;
}
