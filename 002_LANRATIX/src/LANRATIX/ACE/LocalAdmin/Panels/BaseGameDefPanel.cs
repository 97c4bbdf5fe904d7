/*
 * Generic admin panel holding two game definitions of one type, one stored under the
 * starting-window key and one under the real key, each shown in its own AdminForm. Start creates,
 * keys and loads both definitions and fills the forms with their values as defaults. The empty
 * virtual Save, ResetForm and ApplyDefaults methods are hooks for subclasses.
 */
using System;
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.LocalAdmin.Forms;
using LANRATIX.ACE.UI;
using UnityEngine;

namespace LANRATIX.ACE.LocalAdmin.Panels
{
    public class BaseGameDefPanel<GameDef> : Core.BaseComponent
        where GameDef : BaseGameDefinition, new()
    {
        [SerializeField]
        protected AdminForm practiceGameForm;
        [SerializeField]
        protected AdminForm realGameForm;
        protected GameDef realGameDef;
        protected GameDef practiceGameDef;

        protected override void Awake()
        {
            base.Awake();
            // Both forms must be assigned in the inspector; a missing one stops setup with an
            // exception.
            if (realGameForm == null)
            {
                throw new Exception("realGameForm not set");
            }
            if (practiceGameForm == null)
            {
                throw new Exception("practiceGameForm not set");
            }
        }

        protected override void Start()
        {
            base.Start();
            // The four reset and save buttons must exist at these paths, because Find returns null
            // otherwise.
            transform.Find("Scrolled/PracticeFields/ResetBtn").gameObject.SetActive(false);
            transform.Find("Scrolled/PracticeFields/SaveBtn").gameObject.SetActive(false);
            transform.Find("Scrolled/RealFields/ResetBtn").gameObject.SetActive(false);
            transform.Find("Scrolled/RealFields/SaveBtn").gameObject.SetActive(false);

            practiceGameDef = new GameDef();
            // The key is set before Load so each definition reads its own stored data.
            practiceGameDef.SetKey(BaseGameDefinition.STARTINGWINDOW_KEY);
            practiceGameDef.Load();
            practiceGameForm.HydrateDefaultValues(practiceGameDef);            

            realGameDef = new GameDef();
            realGameDef.SetKey(BaseGameDefinition.REAL_KEY);
            realGameDef.Load();
            realGameForm.HydrateDefaultValues(realGameDef);
        }

        public virtual void Save(AdminForm form)
        {
        }

        public virtual void ResetForm(AdminForm form)
        {
        }

        protected virtual void ApplyDefaults(GameDef gameDef, AdminForm form)
        {
        }


    }
}
