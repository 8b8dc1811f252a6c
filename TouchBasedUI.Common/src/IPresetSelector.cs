/*
 * Declares a contract for a named list of presets: each preset is looked up by name for its item,
 * description, ushort image id and error flag. It also covers reordering the list from an array of
 * names and tracking a single selected preset, along with an event.
 */
using System;
using System.Collections.Generic;

namespace TouchBasedUI.Common
{
    public interface IPresetSelector
    {
        List<string> GetPresetNames();

        PresetItem GetPreset(string name);

        string GetPresetDescription(string name);

        ushort GetPresetimageId(string name);

        bool GetPresetShowError(string name);

        bool ChangePresetListOrder(string[] presetNames);

        string SelectedPresetName { get; }

        void SetSelectedPreset(string name);

        void UnSetSelectedPreset();

        event EventHandler PresetForcedUselectedEvent;

        bool IsCustom(string name);

        bool IsCurrentPreset(string name);
    }
}
