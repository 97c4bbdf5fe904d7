using System.Collections.Generic;
using RALNOFEN.NexusSpace;

namespace CaltaTix
{
    /// <summary>
    /// Hands the game sessions that the ACE games record to the Nexus client (RALNOFEN.NexusSpace): the session data,
    /// the client values and one measurement of trials per condition. Without a Nexus client in the scene it keeps nothing.
    /// </summary>
    public class NexusIntegration
    {
        public static readonly NexusIntegration instance = new NexusIntegration();

        private string _condition = "";

        public bool IsNexusSignedIn
        {
            get { return Nexus.UserIsLogged(); }
        }

        public object Demographics
        {
            get { return Nexus.NexusInstance != null ? Nexus.NexusInstance.userSession.demographicData : null; }
        }

        private static NexusSessionData SessionData
        {
            get { return Nexus.NexusInstance != null ? Nexus.NexusInstance.sessionData : null; }
        }

        public void StartSession(string gameType)
        {
            _condition = "";
            if (SessionData != null)
            {
                Nexus.SetGameName(gameType);
            }
        }

        public void ModifySessionData(Dictionary<string, object> sessionData)
        {
            SessionData?.ModifySessionValues(sessionData);
        }

        // The trials of each condition go in a measurement of their own, named after it.
        public void CheckCondition(string condition)
        {
            if (condition == _condition)
            {
                return;
            }

            _condition = condition;
            if (SessionData != null)
            {
                SessionData.CreateNewMeasurement();
                SessionData.set_measurement_unit_name(condition);
            }
        }

        public void AddTrialData(Dictionary<string, object> trialData)
        {
            SessionData?.AddNewTrial(trialData);
        }

        public void AddSessionValues(Dictionary<string, object> sessionValues, Dictionary<string, object> clientValues)
        {
            if (SessionData != null)
            {
                SessionData.AddExtraSessionData(sessionValues);
                SessionData.AddExtraClientData(clientValues);
            }
        }

        public void AddCustomSessionData(Dictionary<string, object> customData)
        {
            SessionData?.AddCustomDataSessionData(customData);
        }
    }
}
