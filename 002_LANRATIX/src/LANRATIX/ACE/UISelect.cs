/*
 * Mirrors the selected value of the attached UIPopupList in a public field. Enabling copies the
 * current value and subscribes to onChange. Disabling unsubscribes, so the field stops following
 * the popup while this component is disabled.
 */
using BaroqueUI;
using UnityEngine;

namespace LANRATIX.ACE
{
    // 
    // This class is a wrapper for UIPopupList, to make interactions with it easier.
    //
    [RequireComponent(typeof(UIPopupList))]
    public class UISelect : LANRATIX.ACE.Core.BaseComponent
    {

        private UIPopupList popupList;
        public string value;

        protected override void Awake()
        {
            base.Awake();
            
            this.popupList = GetComponent<UIPopupList>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            
            this.value=popupList.value;
            // Pairing this Add with the Remove in OnDisable keeps exactly one handler for each
            // enable cycle.
            EventDelegate.Add(this.popupList.onChange, OnValueChange);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            
            EventDelegate.Remove(this.popupList.onChange, OnValueChange);
        }
        
        protected void OnValueChange(){
            value = popupList.value;
        }

    }
}
