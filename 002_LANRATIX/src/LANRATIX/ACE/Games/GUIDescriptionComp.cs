/*
 * Sets a label's text in one of two ways. It can use a single localization term through the
 * Localize component, or a term formatted with parameters through a UILocalizeFormated component
 * that is added on first use.
 */
using JetBrains.Annotations;
using LANRATIX.ACE.Core;

namespace LANRATIX.ACE.Games {
  public class GUIDescriptionComp : BaseComponent{
    [UnityEngine.SerializeField]
    protected UILabel descriptionLabel;
    protected I2.Loc.Localize localizeComp;

    protected override void Awake()
    {
        base.Awake();
        localizeComp = descriptionLabel.GetComponent<I2.Loc.Localize>();
    }

    public void SetDescription(string LocalizedKey)
    {
        // Re-enables Localize, which the formatted overload disables, then forces an immediate
        // refresh by sending OnLocalize with true.
        descriptionLabel.GetComponent<I2.Loc.Localize>().enabled = true;
        localizeComp.SetTerm(LocalizedKey);
        DebugX.Log("LocalizedKey: " + LocalizedKey);
        localizeComp.SendMessage("OnLocalize", true);         
    }
    
    public void SetDescription(string LocalizedKey, params string[] parameters 
   )
   {
       descriptionLabel.GetComponent<I2.Loc.Localize>().enabled =false;
       // The component is added only if absent, so repeated calls reuse one component.
       if(!descriptionLabel.GetComponent<UILocalizeFormated>())
           descriptionLabel.gameObject.AddComponent(typeof(UILocalizeFormated));
       
       var localFormated = descriptionLabel.GetComponent<UILocalizeFormated>();
       localFormated.key = LocalizedKey;
       localFormated.Format(parameters);
   }
  }
}
