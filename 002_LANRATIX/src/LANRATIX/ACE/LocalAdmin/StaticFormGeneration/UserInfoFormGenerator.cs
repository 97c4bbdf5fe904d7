/*
 * Sets up the user info form. Profile fields share one read-only text constructor, and
 * IsLeftHanded is shown as a read-only text field labelled Handedness. StudyID and
 * TimesFinishedGame get fixed labels, and collection and bookkeeping fields are hidden. Any other
 * string or number field falls back to the base text constructor and stays editable.
 */
using System.Reflection;
using UnityEngine;

namespace LANRATIX.ACE.LocalAdmin.StaticFormGeneration
{
    public class UserInfoFormGenerator : PanelFormGenerator
    {
        protected override void Setup()
        {
            // One instance serves four fields, since the label and input type come from each field
            // during setup.
            TextInputConstructor readOnlyConstructor = new TextInputConstructor();
            readOnlyConstructor.textIsReadOnly = true;

            AddFieldConstructorForName("Username", readOnlyConstructor);
            AddFieldConstructorForName("Age", readOnlyConstructor);
            AddFieldConstructorForName("Section", readOnlyConstructor);
            AddFieldConstructorForName("Gender", readOnlyConstructor);
            // Built from the base class with its own setup delegate, so this bool field, which has
            // no type entry, still appears as a text input.
            AddFieldConstructorForName("IsLeftHanded", new InputConstructor()
            {
                GetPrefab = InputConstructor.GenPrefabFromResource("LocalAdmin/Forms/TextField"),
                SetupFieldInput = ParseHandedness
            } );
            // The object initializer runs after the constructor, so the input is read-only before
            // any field is built with it.
            AddFieldConstructorForName("StudyID", new TextInputConstructor( (string name) => { return "Study ID"; } )
            {
                textIsReadOnly = true
            });
            AddFieldConstructorForName("TimesFinishedGame", new TextInputConstructor((string name) => { return "Times finished the game"; })
            {
                textIsReadOnly = true
            });

            AddFieldConstructorForName("TestingProfile", InputConstructor.InvisibleInput);
            AddFieldConstructorForName("Impairments", InputConstructor.InvisibleInput);
            AddFieldConstructorForName("GamesScores", InputConstructor.InvisibleInput);
            AddFieldConstructorForName("GamesPlayCount", InputConstructor.InvisibleInput);
            AddFieldConstructorForName("GamesMapDialogStage", InputConstructor.InvisibleInput);
            AddFieldConstructorForName("UnacknowledgedGames", InputConstructor.InvisibleInput);
            AddFieldConstructorForName("key", InputConstructor.InvisibleInput);
            AddFieldConstructorForName("updatedAt", InputConstructor.InvisibleInput);
            AddFieldConstructorForName("createdAt", InputConstructor.InvisibleInput);

            base.Setup();
        }

        /// <summary>
        /// Sets the same label, input type and read-only state whichever field is passed.
        /// </summary>
        void ParseHandedness(FieldInfo field, ref GameObject fieldInput)
        {
            LANRATIX.ACE.LocalAdmin.Forms.TextInputComp txtInput = fieldInput.GetComponent<LANRATIX.ACE.LocalAdmin.Forms.TextInputComp>();
            txtInput.SetLabel("Handedness");
            txtInput.SetInputType(LANRATIX.ACE.LocalAdmin.Forms.TextInputComp.InputTypes.Text);
            txtInput.SetReadOnly(true);
        }
    }
}
