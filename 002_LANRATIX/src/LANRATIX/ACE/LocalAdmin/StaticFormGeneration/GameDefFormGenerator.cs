/*
 * Sets up the form for a game definition type. Keys, timestamps, and the list and color fields are
 * registered by name as invisible, so no input is built for them. The base then adds text inputs
 * for string, float, double and int fields. Name entries are checked before type entries, so these
 * fields stay hidden whatever their type.
 */
using LANRATIX.ACE.Models;

namespace LANRATIX.ACE.LocalAdmin.StaticFormGeneration
{
    public class GameDefFormGenerator : PanelFormGenerator
    {

        protected override void Setup()
        {
            AddFieldConstructorForName("key", InputConstructor.InvisibleInput);
            AddFieldConstructorForName("updatedAt", InputConstructor.InvisibleInput);
            AddFieldConstructorForName("createdAt", InputConstructor.InvisibleInput);
            AddFieldConstructorForName("trialScenarios", InputConstructor.InvisibleInput);
            AddFieldConstructorForName("rotationDifficulties", InputConstructor.InvisibleInput);
            AddFieldConstructorForName("colors", InputConstructor.InvisibleInput);
            AddFieldConstructorForName("sequences", InputConstructor.InvisibleInput);
            AddFieldConstructorForName( "distractorColor", InputConstructor.InvisibleInput);
            AddFieldConstructorForName("cueColor", InputConstructor.InvisibleInput);
           

            base.Setup();
        }
    }
}
