/*
 * Fills in the formatting arguments of a sibling UILocalizeFormated so that prompts name the
 * user's dominant or non-dominant key and hand. Execute runs from Awake and from the context menu.
 * On desktop it splits Options into hand suffixes and key names: the hand suffixes go into
 * keyParameters and select the translation term, and the key names go into the translated text
 * through Format. On handheld devices it swaps in touchKey and does the same with TouchOptions.
 * Outside play mode every option resolves to its enum name, so the layout can be previewed in the
 * editor without a user.
 */
using System;
using System.Linq;
using I2.Loc;
using JetBrains.Annotations;
using LANRATIX.ACE.Core.PlatformSpecifics;
using LANRATIX.ACE.Core.Utils;
using UnityEngine;
using LANRATIX.ACE.Users;

namespace LANRATIX.ACE.Core
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(UILocalizeFormated))]
    public class SetLocalizedKeysInLocalize : BaseComponent
    {

        /// <summary>
        /// Hand and finger options resolve to a side suffix that is used to build the term name.
        /// The two Key options resolve to a translated key name that is inserted into the text.
        /// </summary>
        public enum LocalizedOption
        {
            DominantHandKey,
            NonDominantHandKey,
            DominantHandD,
            NonDominantHandD,
            DominantFinger,
            NonDominantFinger
        }

        /// <summary>
        /// Touch options take their side from the first entry of Options, not from their own value.
        /// </summary>
        public enum LocalizedTouchOption
        {
            Key,
            Hand
        }

        /// <summary>
        /// Term key written into UILocalizeFormated in place of its own key on handheld devices.
        /// </summary>
        [SerializeField]
        private string touchKey;
        [UsedImplicitly]
        public LocalizedOption[] Options;
        [UsedImplicitly]
        public LocalizedTouchOption[] TouchOptions;
        private LANRATIX.ACE.Users.User _user;

        private UILocalizeFormated _localizeFormated;

        protected override void Awake()
        {
            base.Awake();
            if (Application.isPlaying)
            {
                // Read only in play mode. In the editor _user stays null, and neither resolver
                // reaches it there because both return the enum names first.
                _user = Context.Get().CurrentUser;
            }
            Execute();
        }

        [ContextMenu("Execute")]
        private void Execute()
        {
            _localizeFormated = GetComponent<UILocalizeFormated>();
            // keyParameters is assigned before Format because Format re-runs localization at once
            // and reads keyParameters to build the term name.
            if (PlatformInfo.IsHandHeld)
            {
                _localizeFormated.key = touchKey;
                _localizeFormated.keyParameters = TouchOptions.Where(x => x == LocalizedTouchOption.Hand)
                    .Select(GetLocalizedTouchOption).ToArray();
                _localizeFormated.Format(TouchOptions.Where(x => x != LocalizedTouchOption.Hand)
                    .Select(GetLocalizedTouchOption).ToArray());
            }
            else
            {
                // Example for a right-handed user with Options [DominantHandKey, DominantHandD]:
                // keyParameters becomes [_Right] and Format receives the General_KeyJ translation.
                // A left-handed user gets _Left and General_KeyF instead.
                _localizeFormated.keyParameters = Options.Where(LocalizedOptionIsHand).Select(GetLocalizedOption)
                    .ToArray();
                _localizeFormated.Format(Options.Where(LocalizedOptionIsKey).Select(GetLocalizedOption).ToArray());
            }
        }


        private bool LocalizedOptionIsKey(LocalizedOption option)
        {
            return option == LocalizedOption.DominantHandKey || option == LocalizedOption.NonDominantHandKey;
        }

        private bool LocalizedOptionIsHand(LocalizedOption option)
        {
            return option == LocalizedOption.DominantFinger || option == LocalizedOption.DominantHandD ||
                   option == LocalizedOption.NonDominantFinger || option == LocalizedOption.NonDominantHandD;
        }

        /// <summary>
        /// The index comes from the indexed Select overload and is not read.
        /// </summary>
        private string GetLocalizedOption(LocalizedOption option, int index)
        {
            if (!Application.isPlaying)
            {
                return option.ToString();
            }

            switch (option)
            {
                case LocalizedOption.DominantHandKey:
                    return _user.IsLeftHanded ?
                        LocalizationManager.GetTermTranslation("General_KeyF") :
                        LocalizationManager.GetTermTranslation("General_KeyJ");

                case LocalizedOption.NonDominantHandKey:
                    return _user.IsLeftHanded ?
                        LocalizationManager.GetTermTranslation("General_KeyJ") :
                        LocalizationManager.GetTermTranslation("General_KeyF");

                case LocalizedOption.DominantHandD:
                    return _user.IsLeftHanded ? 
                        "_Left" :
                        "_Right";

                case LocalizedOption.NonDominantHandD:
                    return _user.IsLeftHanded ?
                        "_Right" :
                        "_Left";

                case LocalizedOption.DominantFinger:
                    return _user.IsLeftHanded ? 
                        "_Left" :
                        "_Right";

                case LocalizedOption.NonDominantFinger:
                    return _user.IsLeftHanded ? 
                        "_Right" :
                        "_Left";

                default:
                    throw new ArgumentOutOfRangeException("option", option, null);
            }
        }

        private string GetLocalizedTouchOption(LocalizedTouchOption option)
        {
            if (!Application.isPlaying)
            {
                return option.ToString();
            }

            switch (option)
            {
                case LocalizedTouchOption.Key:
                    // Needs Options to hold at least one entry in play mode. When Options[0] is
                    // DominantHandKey the dominant side is used; any other first entry gives the
                    // non-dominant side.
                    return Options[0] == LocalizedOption.DominantHandKey ?
                        _user.IsLeftHanded ?
                            LocalizationManager.GetTermTranslation("General_KeyF") :
                            LocalizationManager.GetTermTranslation("General_KeyJ")
                        :
                        _user.IsLeftHanded ?
                            LocalizationManager.GetTermTranslation("General_KeyJ") :
                            LocalizationManager.GetTermTranslation("General_KeyF");

                case LocalizedTouchOption.Hand:
                    return Options[0] == LocalizedOption.DominantHandKey ? 
                        _user.IsLeftHanded ?
                            "_Left" :
                            "_Right" 
                        :
                        _user.IsLeftHanded ?
                            "_Right" :
                            "_Left";
                default:
                    throw new ArgumentOutOfRangeException("option", option, null);
            }
        }
    }
}
