/*
 * Shows the locally stored users as a list of selectable buttons and lets an operator create,
 * delete or re-position a user and then start that user's study. User creation goes through
 * CreateUserMenu.OnlineOnlyAsync, which is handed two creators. The single-user creator logs the
 * new user in and writes settings through RALNOFENScience. The batch creator writes the same
 * settings straight onto a UserData record and reports errors into the server JSON instead of
 * showing dialogs. Starting a user follows a fixed order: log in, PrepareProtocol, an optional
 * password prompt, then LoadUser. LoadUser either launches at once or first runs three ordered
 * download stages: batteries, then shared assessments, then stimulus modules and URLs. The
 * selected button, the name-to-button map, the shared status panel and the last download error are
 * kept as fields and shared by these paths.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using RALNOFEN.Study;
using RALNOFEN.IO;
using LightJson;
using Stimuli;
using Stimuli.SpatialRelease;
using Serialization;
using RALNOFEN.Localization;
using RALNOFEN.MonoUtility;
using RALNOFEN.Mobile;
using RALNOFEN.Users;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Study;
using RALNOFEN.UI.Dialogs;
using RALNOFEN.UI;

/// <summary>
/// The status panel and the download cache are only assigned by Initialize (or SetDownloadCache for
/// the cache). Initialize must therefore run before user creation, the start button or any download
/// stage runs, because those paths use both fields without null checks.
/// </summary>
public class RALNOFENScienceUserIDMenu : SubFrame {
    #region UMT
    [Header("UserID Menu Elements")]
    [SerializeField] GameObject userButtonPanel;
    [SerializeField] Button createNewUserButton;
    [SerializeField] Button startButton;
    [SerializeField] GameObject deviceUnlockedText;
    [Header("Prefabs")]
    [SerializeField] GameObject userButtonTemplate;
    /// <summary>
    /// One separator is instantiated after every user row. Separators are not tracked in
    /// userButtons.
    /// </summary>
    [SerializeField] GameObject userEntrySeparatorTemplate;

    // Downloading
    private DownloadCache downloadCache;
    /// <summary>
    /// Shared progress panel. DownloadRequirements shows and hides it and sets Title and Status.
    /// The batch path only writes Status, and UpdateDownloadStatus appends stimulus progress to it.
    /// </summary>
    private StatusPanel statusPanel;
    public StatusPanel StatusPanel { get { return statusPanel; } }

    // User management
    private readonly Dictionary<string, OnlineUserButton> userButtons =
        new Dictionary<string, OnlineUserButton>();
    /// <summary>
    /// Receives the error text from every download callback, across all three stages. It is not
    /// reset between stages or attempts, so an exception reports the latest text recorded by any
    /// callback.
    /// </summary>
    private string lastErrorMessage = "";
    /// <summary>
    /// Null means no user is selected. UpdateUI keeps the start button disabled in that state, and
    /// the start and edit handlers read UserName from this field.
    /// </summary>
    private OnlineUserButton selectedUserButton;

    #region UFlow
    #region U2F
    #region U2S1

    /// <summary>
    /// These two listeners are added once per component lifetime. Per-user listeners are instead
    /// rebuilt by FocusAcquired each time the frame gains focus.
    /// </summary>
    private void Awake() {
        // Prepare buttons
        createNewUserButton.onClick.AddListener(CreateUserButtonPressed);
        startButton.onClick.AddListener(StartButtonPressed);
    }

    /// <summary>
    /// Call this before the frame is used. Every creation, start and download path reads these two
    /// fields.
    /// </summary>
    public void Initialize(DownloadCache downloadCache, StatusPanel statusPanel) {
        this.downloadCache = downloadCache;
        this.statusPanel = statusPanel;
    }

    /// <summary>
    /// Only replaces the download cache and leaves the status panel as it was.
    /// </summary>
    [Obsolete]
    public void SetDownloadCache(DownloadCache downloadCache)
    {
        this.downloadCache = downloadCache;
    }

    /// <summary>
    /// Rebuilds the whole list every time the frame gains focus. It is also handed to
    /// CreateUserMenu as the refresh callback, so a newly created user appears after creation.
    /// </summary>
    public override void FocusAcquired() {
        // Destroy all entries
        foreach (Transform child in userButtonPanel.transform) {
            // Destroy is deferred to the end of the frame, so the old rows and separators are
            // still children while the new ones are added. Both are removed together because both
            // are children of the panel.
            Destroy(child.gameObject);
        }
        // Clearing the map is required, because Dictionary.Add below would throw on a name already
        // stored from a previous rebuild.
        userButtons.Clear();

        // Create Admin user if it does not exist
        if (!PlayerData.GetUserNames().Contains("Admin")) {
            PlayerData.AddUser("Admin", "");
            var user = new UserData("Admin", "");
            user.Deserialize();
            user.SetBool("AdminAccess", true);
            user.Serialize();
        }

        // Create new entries
        foreach (var userData in PlayerData.GetAllUserData()
            .Where(x => x.UserName != "Admin")
            .OrderBy(x => RALNOFENScience.GetStudyFinished(x))    // Active users first
            .ThenBy(x => RALNOFENScience.GetLockoutRelease(x))    // Farthest lockout date last
        ) {
            // Rows arrive unfinished users first, because false sorts before true. Within each
            // group they are ordered by ascending lockout release, so the farthest release is
            // last. Admin is filtered out and never gets a row.
            var userName = userData.UserName;
            if (userName == "Admin") { continue; }

            // The row is created unparented and then attached with worldPositionStays false, so it
            // takes the panel's local layout rather than keeping its world position.
            var userButtonGO = Instantiate(userButtonTemplate);
            userButtonGO.transform.SetParent(userButtonPanel.transform, false);
            var userButton = userButtonGO.GetComponent<OnlineUserButton>();
            // UpdateSelectedUserButton is passed as the selection callback, so clicking a row runs
            // the toggle logic below.
            userButton.Initialize(userData, UpdateSelectedUserButton); // Pass user data to button
            // The lambda captures the per-iteration userData, so each delete button asks about its
            // own user. The foreach variable is fresh on every iteration.
            userButton.deleteButton.onClick.AddListener(() => RequestDeleteUser(userData.UserName)); // Delete button action
            // Both edit handlers act on selectedUserButton, not on the row that owns the button.
            // UpdateSelectedUserButton shows these buttons only on the selected row, so the two
            // match.
            userButton.editSessionButton.onClick.AddListener(() => EditSessionNumber()); // Edit button action
            userButton.editSessionElementButton.onClick.AddListener(() => EditSessionElementNumber()); // Edit button action

            // visual separator
            var separator = Instantiate(userEntrySeparatorTemplate);
            // The separator is not stored anywhere, so DeleteUser removes only the row and leaves
            // its separator until the next FocusAcquired. The userButtons.Add that follows throws
            // if two stored users share a name.
            separator.transform.SetParent(userButtonPanel.transform, false);

            // store user button under userName
            userButtons.Add(userName, userButton);
        }

        // Update UI
        UpdateUI();
    }

    /// <summary>
    /// Only the reference is dropped here. The rows themselves are destroyed and rebuilt
    /// unhighlighted on the next FocusAcquired.
    /// </summary>
    public override void FocusLost() {
        selectedUserButton = null;
    }

    /// <summary>
    /// Toggles the selection. Clicking row A selects it and shows its edit buttons. Clicking A
    /// again clears the selection. Clicking B while A is selected un-highlights A and moves the
    /// selection to B. The previous row is always reset first, so at most one row shows edit
    /// buttons.
    /// </summary>
    private void UpdateSelectedUserButton(OnlineUserButton newSelectedButton) {
        if (selectedUserButton != null) {
            selectedUserButton.SetHighlighted(false);
            selectedUserButton.editSessionButton.gameObject.SetActive(false);
            selectedUserButton.editSessionElementButton.gameObject.SetActive(false);
        }
        if (selectedUserButton == newSelectedButton) {
            selectedUserButton = null;
        }
        else {
            selectedUserButton = newSelectedButton;
        }
        if (selectedUserButton != null) {
            selectedUserButton.SetHighlighted(true);
            selectedUserButton.editSessionButton.gameObject.SetActive(true);
            selectedUserButton.editSessionElementButton.gameObject.SetActive(true);
        }
        // Update UI
        UpdateUI();
    }

    /// <summary>
    /// Hook for an outside lock change. It refreshes the unlocked-device text and the delete-button
    /// visibility through UpdateUI.
    /// </summary>
    public void LockStateChanged() {
        UpdateUI();
    }

    /// <summary>
    /// Hands CreateUserMenu the single and batch creators, FocusAcquired as the list refresh, and
    /// the Nexus scene loader. CreateUserMenu decides which of them runs.
    /// </summary>
    private void CreateUserButtonPressed() {
        CreateUserMenu.OnlineOnlyAsync(statusPanel, RALNOFENServer.GameName, AddServerUserAsync, AddServerUserBatchAsync, FocusAcquired, NexusUserCallback);
    }

    private void NexusUserCallback() {
        StartCoroutine(LoadNexusLogin());
    }

    /// <summary>
    /// Loads additively, so this menu's scene stays loaded underneath. The coroutine does nothing
    /// but wait until the load finishes.
    /// </summary>
    private IEnumerator LoadNexusLogin() {
        var operation = SceneManager.LoadSceneAsync("NexusLogin", LoadSceneMode.Additive);
        while (!operation.isDone) { yield return null; }
    }
    
    /// <summary>
    /// Creates one user from server JSON and logs that user in. Every RALNOFENScience and
    /// PlayerData write below therefore lands in the new user's data. Failures show a modal and
    /// return false. Success ends in the password check and LoadUser, which downloads requirements
    /// when they are not yet marked complete.
    /// </summary>
    public async Task<bool> AddServerUserAsync(string newName, JsonObject serverData) {
        // Parse the server data
        string organization = (string)serverData["bucket"];
        string study = (string)serverData["uploadDirectory"];
        string loggingName = (string)serverData["loggingName"];
        string serverCode = (string)serverData["serverCode"];
        // The condition field is itself a JSON string. It is parsed into an object whose key/value
        // pairs are copied into the user's settings below.
        JsonObject conditionJson = (JsonObject)LightJson.Serialization.JsonReader.Parse((string)serverData["condition"]);

        // Create user
        if (!PlayerData.AddUser(newName, loggingName) || !PlayerData.LogIn(newName, LogManager.ClearAllLogs)) {
            statusPanel.gameObject.SetActive(false);
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly,
                "User Creation Error",
                "Failed to create user " + newName + ".\n\nUser already exists. Please select user <color=#66ff00>" + newName + "</color> from the list of available users.\n\nIf you have any questions, please contact <color=yellow>support@studylab.example</color>"
            );
            return false;
        }

        // Write protocol data if present
        if (serverData.ContainsKey("protocol") && !string.IsNullOrEmpty((string)serverData["protocol"])) {
            // The protocol JSON text is written to a per-user file named after the user under the
            // Protocols data folder. The delegate parses it only when the writer asks for the
            // object.
            if (
                !FileWriter.WriteJson(DataManagement.PathForDataFile("Protocols", newName + ".json", true),
                    () => { return (JsonObject)LightJson.Serialization.JsonReader.Parse((string)serverData["protocol"]); }
                )
            ) {
                // The just-created user is removed again, so a failed protocol write does not
                // leave a half-configured user in the list.
                PlayerData.DeleteUserData(newName);
                ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly,
                    "User Creation Error",
                    "Failed to create " + DataManagement.PathForDataFile("Protocols", newName + ".json", true)
                );
                return false;
            }
            // ProtocolSet takes the same name as the file just written, so later protocol loading
            // for this user looks up that per-user set.
            RALNOFENScience.ProtocolSet = newName;
        }

        // Overwrite protocol stored in PlayerData && set additional values
        foreach (var item in conditionJson) {
            // Condition values go in first. The explicit settings on the next lines are written
            // after them, so those values take their place in the final data.
            PlayerData.SetJsonValue(item.Key, item.Value);
        }
        RALNOFENScience.PushLogs = true;
        RALNOFENScience.Organization = organization;
        RALNOFENScience.Study = study;
        RALNOFENScience.ServerCode = serverCode;
        RALNOFENScience.HasUserBatteries = true;
        RALNOFENScience.ConditionFileName = (string)serverData["jsonDirectoryPath"];
        RALNOFENScience.ProtocolFileName = (string)serverData["jsonProtocolPath"];
        // The settings are saved before PrepareProtocol, so they are stored even if loading the
        // protocol fails below.
        PlayerData.Save();

        // Download requirements
        if (!PrepareProtocol(newName)) {
            // No DeleteUserData happens on this path. A user whose protocol cannot be loaded keeps
            // its saved record.
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly, "Load Failed", "Unable to load protocol for user " + newName);
            return false;
        }
        // Reads the protocol that PrepareProtocol just loaded into ProtocolManager, so it must
        // come after that call succeeds.
        RALNOFENScience.SessionCount = ProtocolManager.currentProtocol.sessions.Count;
        PlayerData.Save();
        // Hands off to the same password and launch path that the start button uses.
        await CheckForPasswordAndLoadUser(newName);
        return true;
    }

    /// <summary>
    /// Batch variant. The new user is never logged in; settings are written onto a UserData record
    /// by key name and serialized explicitly. Errors are reported by writing an errorMessage entry
    /// into the caller's serverData object, so the caller receives a result and a message instead
    /// of a dialog.
    /// </summary>
    private async Task<bool> AddServerUserBatchAsync(string newName, JsonObject serverData) {
        // Parse the server data
        string organization = (string)serverData["bucket"];
        string study = (string)serverData["uploadDirectory"];
        string loggingName = (string)serverData["loggingName"];
        string serverCode = (string)serverData["serverCode"];
        JsonObject conditionJson = (JsonObject)LightJson.Serialization.JsonReader.Parse((string)serverData["condition"]);

        // Create user
        if (!PlayerData.AddUser(newName, loggingName)) {
            serverData["errorMessage"] = "Failed to create user " + newName + ".\n\nUser already exists. Please select user <color=#66ff00>" + newName + "</color> from the list of available users.\n\nIf you have any questions, please contact <color=yellow>support@studylab.example</color>";
            return false;
        }

        // Load new user and prepare to populate user data
        var newUser = new UserData(newName, "");
        // Loads the record that AddUser just created. A false result means that record could not
        // be found, and creation stops.
        if (!newUser.Deserialize()) {
            serverData["errorMessage"] = "Failed to find user data for user " + newName + ".";
            return false;
        }

        // Write protocol data if present
        if (serverData.ContainsKey("protocol") && !string.IsNullOrEmpty((string)serverData["protocol"])) {
            // The protocol is parsed once up front, and the writer's delegate simply returns that
            // object.
            var protocolObject = (JsonObject)LightJson.Serialization.JsonReader.Parse((string)serverData["protocol"]);
            if (
                !FileWriter.WriteJson(DataManagement.PathForDataFile("Protocols", newName + ".json", true), () => { return protocolObject; })
            ) {
                PlayerData.DeleteUserData(newName);
                serverData["errorMessage"] = "Failed to create " + DataManagement.PathForDataFile("Protocols", newName + ".json", true);
                return false;
            }
            // As in the single-user path, the protocol set is named after the user so it matches
            // the file written above.
            newUser.SetString("ProtocolSet", newName);
        }

        // Overwrite protocol stored in PlayerData && set additional values
        foreach (var item in conditionJson) {
            // Condition values are written first. Any condition key with the same name as one of
            // the SetBool or SetString calls below, such as PushLogs or Study, ends up with the
            // explicit value.
            newUser.SetJsonValue(item.Key, item.Value);
        }
        newUser.SetBool("PushLogs", true);
        newUser.SetString("Organization", organization);
        newUser.SetString("Study", study);
        newUser.SetString("ServerCode", serverCode);
        newUser.SetBool("HasUserBatteries", true);
        newUser.SetString("ConditionFileName", (string)serverData["jsonDirectoryPath"]);
        newUser.SetString("ProtocolFileName", (string)serverData["jsonProtocolPath"]);

        // Download requirements
        statusPanel.Status = "Preparing protocol...";
        string protocolSet = newUser.GetString("ProtocolSet");
        // ProtocolKey is not set anywhere in this method, so its value comes from the condition
        // values or the stored user data.
        string protocolKey = newUser.GetString("ProtocolKey");
        // This is ProtocolManager's own PrepareProtocol, not this class's method. The next line
        // reads currentProtocol.sessions, so this call must leave a protocol loaded.
        ProtocolManager.PrepareProtocol(protocolSet, protocolKey);
        newUser.SetInt("SessionCount", ProtocolManager.currentProtocol.sessions.Count);
        // The record is written before the slow download, so the user and its settings exist even
        // if the download fails or throws.
        newUser.Serialize();
        // Battery files are scoped to this user while its downloads run. Setting null afterwards
        // keeps later battery operations from staying scoped to a batch-created user.
        BatterySerialization.SetUser(newName);
        bool success = await DownloadRequirementsBatchAsync(ProtocolManager.currentProtocol, serverCode);
        BatterySerialization.SetUser(null);
        // Drops the loaded protocol state, so the next batch user does not start from this user's
        // protocol.
        ProtocolManager.HardClearAll();

        // AllDownloaded is only set on success. A user whose batch download failed therefore runs
        // the full download again when LoadUser is called for them.
        if (success) {
            newUser.SetBool("AllDownloaded", true);
            statusPanel.Status = "Download complete.";
        }
        else {
            statusPanel.Status = "Download failed.";
            serverData["errorMessage"] = "Failed to download dependencies.";
        }
        // The second serialize stores the AllDownloaded flag on success. The error case is
        // reported only through serverData.
        newUser.Serialize();
        return success;
    }

    /// <summary>
    /// Interactive download used by LoadUser. Being async void, it returns to LoadUser at its first
    /// await, so the caller does not wait for it. Each failure hides the panel, shows a dialog and
    /// logs the user out. The callback runs only after all three stages succeed.
    /// </summary>
    private async void DownloadRequirements(Func<Task> callback, string serverCode) {
        // Show the progress panel
        statusPanel.gameObject.SetActive(true);
        if (ProtocolManager.currentProtocol == null) {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly, "Download Error", "No protocol was loaded");
            Debug.LogError("Battery Download Error: No protocol was loaded");
            statusPanel.gameObject.SetActive(false);
            // Logging out keeps a user whose requirements could not be fetched from staying logged
            // in.
            PlayerData.LogOut();
            return;
        }
        statusPanel.Title = "Downloading";
        
        // Download the batteries
        try {
            statusPanel.Status = "Stage 1/3:\nAcquiring Batteries";
            // Stage order matters. DownloadAssessments and DownloadStimuli both throw if any
            // battery, including sub-batteries, is still missing after this stage.
            await DownloadBatteries(ProtocolManager.currentProtocol, serverCode);
        }
        catch (Exception ex) {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly, "Download Error", ex.Message + "\n\nPlease ensure your Internet connection is stable.");
            Debug.LogError("Battery Download Error: " + ex.Message);
            statusPanel.gameObject.SetActive(false);
            PlayerData.LogOut();
            return;
        }

        // Download the assessments
        try {
            statusPanel.Status = "Stage 2/3:\nAcquiring Assessments";
            await DownloadAssessments(ProtocolManager.currentProtocol);
        }
        catch (Exception ex) {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly, "Download Error", ex.Message + "\n\nPlease ensure your Internet connection is stable.");
            Debug.LogError("Assessment Download Error: " + ex.Message);
            statusPanel.gameObject.SetActive(false);
            PlayerData.LogOut();
            return;
        }
        
        // Download the assets
        try {
            statusPanel.Status = "Stage 3/3:\nDownloading Stimuli";
            // Progress<T> captures the synchronization context current at construction, so reports
            // from the stimulus loop are delivered through that context to UpdateDownloadStatus.
            var progress = new Progress<string>(UpdateDownloadStatus);
            await DownloadStimuli(ProtocolManager.currentProtocol, progress);
        }
        catch (Exception ex) {
            // Answering No to the download-size dialog surfaces as OperationCanceledException. It
            // is shown as a cancellation, without the connection advice or an error log.
            bool wasCancelled = ex is OperationCanceledException;
            string message = ex.Message;
            if (!wasCancelled) {
                message += "\n\nPlease ensure your Internet connection is stable.";
            }

            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly,
                wasCancelled ? "Download Canceled" : "Download Error",
                message
            );

            if (!wasCancelled) {
                Debug.LogError("Stimulus Download Error: " + ex.Message);
            }

            statusPanel.gameObject.SetActive(false);
            PlayerData.LogOut();
            return;
        }

        // Marks the logged-in user as complete, so the next LoadUser launches directly without
        // downloading.
        RALNOFENScience.AllDownloaded = true;

        statusPanel.gameObject.SetActive(false);

        // Launch is the callback used by LoadUser. It runs after the panel is hidden, so any
        // resume dialog is not covered by it.
        if (callback != null) {
            await callback();
        }
    }

    /// <summary>
    /// Non-interactive counterpart of DownloadRequirements. Errors are logged and returned as
    /// false. The stimulus stage still raises its Yes/No size dialog when anything is missing, and
    /// a No there returns false without logging.
    /// </summary>
    private async Task<bool> DownloadRequirementsBatchAsync(Protocol protocol, string serverCode) {
        if (protocol == null) {
            Debug.LogError("Battery Download Error: No protocol was loaded");
            return false;
        }

        // Download the batteries
        try {
            statusPanel.Status = "Downloading batteries...";
            await DownloadBatteries(protocol, serverCode);
        }
        catch (Exception ex) {
            Debug.LogException(ex);
            return false;
        }

        // Download the assessments
        try {
            statusPanel.Status = "Downloading assessments...";
            await DownloadAssessments(protocol);
        }
        catch (Exception ex) {
            Debug.LogException(ex);
            return false;
        }

        // Download the assets
        try {
            statusPanel.Status = "Downloading stimuli...";
            // Null progress means DownloadStimuli skips every progress report.
            await DownloadStimuli(protocol, null);
        }
        catch (Exception ex) {
            if (!(ex is OperationCanceledException)) {
                Debug.LogException(ex);
            }
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Example: a progress text of 3 / 7 produces the status Stage 3/3, Downloading Stimuli, 3 / 7
    /// on three lines.
    /// </summary>
    private void UpdateDownloadStatus(string progress) {
        statusPanel.Status = "Stage 3/3:\nDownloading Stimuli\n" + progress;
    }

    /// <summary>
    /// Starts from the battery names used in the protocol, taking the first session per id and the
    /// first element per element id. It then repeats passes: expand through sub-batteries of
    /// batteries already present, download every name still missing, reload. A downloaded battery
    /// can name further sub-batteries, which only become known after it is present. Example: the
    /// protocol uses A, and A is present and lists B. B is missing, so B is downloaded. On the next
    /// pass B lists C, so C is downloaded. A pass with nothing missing ends the loop.
    /// </summary>
    private async Task DownloadBatteries(Protocol currentProtocol, string serverCode) {
        // Retrieve unique battery names
        var batteries = new HashSet<string>(currentProtocol.sessions
            .GroupBy(x => x.id)
            .SelectMany(x => x.First().Session.sessionElements)
            .GroupBy(x => x.id)
            .Select(x => x.First().Element)
            .OfType<BatterySessionElement>()
            .Select(x => x.batteryName)
        );
        // Counts error callbacks across all passes. A sixth error stops the loop and throws below.
        // A timeout throws at once instead of being counted.
        int erroredAttempts = 0;

        // The set only grows, so once non-empty this loop only ends through a break. A protocol
        // with no battery elements skips it entirely.
        while (batteries.Count > 0) {
            // This batteries list includes sub-batteries from those referenced in the protocol.
            {
                // Used first-in-first-out, which makes the expansion breadth-first.
                var stack = new Queue<string>(batteries);
                var unavailable = new HashSet<string>();

                // Add sub-batteries for available batteries
                while (stack.Count > 0) {
                    string batteryName = stack.Dequeue();
                    if (BatterySerialization.HasBattery(batteryName)) {
                        foreach (var subBattery in BatterySerialization.GetSubBatteries(batteryName)) {
                            // HashSet.Add returns false for names already known, so each
                            // sub-battery is queued once and cyclic references still terminate.
                            if (batteries.Add(subBattery)) {
                                stack.Enqueue(subBattery);
                            }
                        }
                    }
                    else {
                        // Queue download
                        unavailable.Add(batteryName);
                    }
                }

                // No more available batteries to download, break out of first loop.
                if (unavailable.Count == 0) { break; }

                // Download battery files
                bool activeDownloads = true;
                // Both callbacks clear the flag. The error callback also records the message and
                // counts the attempt, and the same missing names are requested again on the next
                // pass.
                BatterySerialization.DownloadBatteries(
                    unavailable.Select(BatterySerialization.GetSanitizedBatteryFilename),   // Convert to filenames
                    serverCode,
                    () => { activeDownloads = false; },
                    (code, error) => {
                        activeDownloads = false;
                        lastErrorMessage = error;
                        erroredAttempts++;
                    }
                );
                // Polls every 200 ms up to 60000 ms, which is at most 300 checks or one minute per
                // pass.
                for (int cumulativeWait = 0; activeDownloads && (cumulativeWait < 60000); cumulativeWait += 200) {
                    await Task.Delay(200);
                };
                // Reloads even after an error or timeout, so whatever files did arrive are seen by
                // HasBattery on the next pass.
                BatterySerialization.DeserializeAll();
                if (activeDownloads) { throw new Exception("Battery Downloads failed to finish within a minute"); }
            }

            // Exit loop if we are beyond the limit for dependant battery resolution
            if (erroredAttempts > 5) { break; }
        }

        // Reached both by the error break and by the nothing-missing break. Only more than five
        // recorded errors turn into an exception.
        if (erroredAttempts > 5) {
            throw new Exception($"Downloads failed to finish without errors over {erroredAttempts} attempts. Last Error:\n{lastErrorMessage}");
        }
    }

    /// <summary>
    /// Expects every battery and sub-battery to be present already and throws on the first missing
    /// one. It gathers the distinct shared assessments of all those batteries and repeats passes
    /// that download the ones not yet present, with the same one-minute wait and five-error limit
    /// as the battery stage.
    /// </summary>
    private async Task DownloadAssessments(Protocol currentProtocol) {
        // Retrieve unique battery names, including sub-batteries
        var batteries = new HashSet<string>(currentProtocol.sessions
            .GroupBy(x => x.id)
            .SelectMany(x => x.First().Session.sessionElements)
            .GroupBy(x => x.id)
            .Select(x => x.First().Element)
            .OfType<BatterySessionElement>()
            .Select(x => x.batteryName)
        );
        var stack = new Queue<string>(batteries);
        // This is the same breadth-first closure as in DownloadBatteries, but here it only reads
        // local data.
        while (stack.Count > 0) {
            string batteryName = stack.Dequeue();
            if (!BatterySerialization.HasBattery(batteryName)) { throw new Exception("Missing battery when download assessments: " + batteryName); }
            foreach (var subBattery in BatterySerialization.GetSubBatteries(batteryName)) {
                if (batteries.Add(subBattery)) {
                    stack.Enqueue(subBattery);
                }
            }
        }

        string[] sharedAssessments = batteries
            .SelectMany(BatterySerialization.GetSharedAssessments)
            .Distinct()
            .ToArray();
        int erroredAttempts = 0;
        // The assessment list is fixed. Each pass refilters it, so only assessments still missing
        // are requested, and an empty list skips the loop.
        while (sharedAssessments.Length > 0) {
            string[] unavailable = sharedAssessments
                .Where(x => !AssessmentSerialization.HasAssessment(x))
                .ToArray();

            // Perform assessment download
            if (unavailable.Length == 0) { break; }
            bool activeDownloads = true;
            // Unlike batteries, assessment downloads take no server code.
            AssessmentSerialization.DownloadAssessments(
                unavailable.Select(AssessmentSerialization.GetSanitizedAssessmentFilename),
                () => { activeDownloads = false; },
                (code, error) => {
                    activeDownloads = false;
                    lastErrorMessage = error;
                    erroredAttempts++;
                }
            );
            for (int cumulativeWait = 0; activeDownloads && (cumulativeWait < 60000); cumulativeWait += 200) {
                await Task.Delay(200);
            };
            AssessmentSerialization.DeserializeAll();
            // Reload happens before the timeout check, so partial results are kept even when this
            // throws.
            if (activeDownloads) { throw new Exception("Assessment Downloads failed to finish within a minute"); }

            // Exit loop if we are beyond the limit for dependant battery resolution
            if (erroredAttempts > 5) { break; }
        }

        if (erroredAttempts > 5) {
            throw new Exception($"Downloads failed to finish without errors over {erroredAttempts} attempts. Last Error:\n{lastErrorMessage}");
        }
    }

    /// <summary>
    /// Collects every stimulus module and URL required by the protocol's batteries. If any are
    /// missing, it asks the user once to confirm the estimated size. It then downloads the missing
    /// items one at a time, retrying the ones still missing for at most five passes.
    /// </summary>
    private async Task DownloadStimuli(Protocol currentProtocol, IProgress<string> progressUpdater) {
        // Retrieve unique battery requirements

        // BFS traversal of downloads
        var batteries = new HashSet<string>(currentProtocol.sessions
            .GroupBy(x => x.id)
            .SelectMany(x => x.First().Session.sessionElements)
            .GroupBy(x => x.id)
            .Select(x => x.First().Element)
            .OfType<BatterySessionElement>()
            .Select(x => x.batteryName)
        );
        var stack = new Queue<string>(batteries);
        while (stack.Count > 0) {
            string batteryName = stack.Dequeue();
            // Requires the battery stage to have completed, since dependencies are read from local
            // battery data.
            if (!BatterySerialization.HasBattery(batteryName)) { throw new Exception("Missing battery when downloading stimuli: " + batteryName); }
            foreach (var subBattery in BatterySerialization.GetSubBatteries(batteryName)) {
                if (batteries.Add(subBattery)) {
                    stack.Enqueue(subBattery);
                }
            }
        }

        // Extract remaining module requirements
        var requiredModules = new HashSet<ModuleType>();
        var requiredURLs = new HashSet<string>();
        foreach (var batteryName in batteries) {
            // Both calls add into the sets passed in, so requirements accumulate across all
            // batteries with duplicates removed.
            BatterySerialization.GetBatteryDependencies(batteryName, requiredModules);
            BatterySerialization.GetBatteryURLs(batteryName, requiredURLs);
        }

        // Perform download
        {
            int attempts = 0;

            ModuleType[] requiredDownloads = requiredModules.Where(GetDownloadRequired).ToArray();
            // Uses the cache from Initialize or SetDownloadCache. A URL already cached is not
            // counted or downloaded.
            string[] requiredURLDownloads = requiredURLs.Where(url => !downloadCache.IsCached(url)).ToArray();
            int totalDownloads = requiredDownloads.Length + requiredURLDownloads.Length;

            if (totalDownloads > 0) {
                // Each module counts its fixed size and each URL counts as 1 MB. Example:
                // CoordinateResponse_EN (350), ER40 (29) and three URLs give 382 MB.
                int estimate = requiredDownloads.Sum(GetDownloadSize) + requiredURLDownloads.Length;
                var response = ModalDialog.Response.Cancel;
                string message = $"To proceed with this study, you will need to download {estimate} MB of stimuli used in the experiment.";

                // Show warning for large download
                if (estimate >= 50 && Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
                {
                    message += "\n\nWARNING: You are not currently connected to WiFi. Continue anyway?";
                }

                ModalDialog.ShowSimpleModal(ModalDialog.Mode.YesNo,
                    "Download required",
                    message,
                    modalResponse => response = modalResponse);

                // Wait for dialog response
                while (response == ModalDialog.Response.Cancel) {
                    await Task.Delay(16);
                }

                switch (response) {
                    case ModalDialog.Response.Ok:
                        // continue the downloads
                        break;
                    case ModalDialog.Response.Negative:
                        // cancel the downloads...
                        throw new OperationCanceledException("Download Cancelled.");
                    default:
                        Debug.LogError($"Unexpected modalResponse: {response}");
                        throw new OperationCanceledException("Download Cancelled.");
                }
            }

            // Each pass recomputes what is still missing, so only items that failed earlier are
            // retried. Pass 1 starts at once. Passes 2 to 5 first wait 5 seconds. If anything
            // remains when the sixth pass begins, it throws, giving five download passes in total.
            while (true) {
                ++attempts;
                requiredDownloads = requiredModules.Where(GetDownloadRequired).ToArray();
                requiredURLDownloads = requiredURLs.Where(url => !downloadCache.IsCached(url)).ToArray();
                totalDownloads = requiredDownloads.Length + requiredURLDownloads.Length;
                
                if (totalDownloads == 0) { break; }

                // Exit loop if we are beyond the limit for dependant battery resolution
                if (attempts == 6) {
                    throw new Exception($"Module downloads failed to finish within {attempts - 1} attempts. Last Error Message: {lastErrorMessage}");
                }

                if (attempts > 1) {
                    // Example: on the second pass this reports Retry 2 / 5 before the 5-second
                    // pause.
                    if (progressUpdater != null) progressUpdater.Report($"Retry {attempts} / 5: Please check that your Internet connection is stable...");
                    await Task.Delay(5000);
                }
                // Modules come first, then URLs. Example: with 2 modules and 3 URLs, counts 0 and
                // 1 download modules, and counts 2 to 4 download URLs at indices 0 to 2. A failed
                // item does not stop the pass; it is retried on the next pass.
                for (int count = 0; count < totalDownloads; ++count) {
                    if (progressUpdater != null) {
                        if (attempts == 1)
                        {
                            progressUpdater.Report($"{count + 1} / {totalDownloads}");
                        }
                        else
                        {
                            progressUpdater.Report($"Retry {attempts} / 5: {count + 1} / {totalDownloads}");
                        }
                    }
                    bool activeDownload = true;
                    if (count < requiredDownloads.Length)
                    {
                        // DownloadModule calls its success or error callback before returning, so
                        // the flag is normally already clear when the wait loop below starts. A
                        // module type it does not handle throws NotImplementedException, which
                        // propagates out of this method.
                        await DownloadModule(requiredDownloads[count],
                            () => {
                                activeDownload = false;
                            },
                            (result) => {
                                activeDownload = false;
                                lastErrorMessage = result;
                            });
                    }
                    else {
                        // download from a URL
                        string url = requiredURLDownloads[count - requiredDownloads.Length];
                        // The returned data is not used here. A success only means the URL should
                        // now count as cached when the next pass rechecks.
                        downloadCache.GetURL(url,
                            (data) => {
                                activeDownload = false;
                            },
                            (result) => {
                                activeDownload = false;
                                lastErrorMessage = result;
                            });
                    }
                    // Waits up to 300000 ms (five minutes) per item, checking every 200 ms.
                    for (int cumulativeWait = 0; activeDownload && (cumulativeWait < 300000); cumulativeWait += 200) {
                        await Task.Delay(200);
                    };
                    if (activeDownload) {
                        string downloadName = count < requiredDownloads.Length ? requiredDownloads[count].ToString() : requiredURLDownloads[count - requiredDownloads.Length];
                        throw new Exception($"{downloadName} failed to finish within 5 minutes.");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps each module type to its library's download call and converts any exception into
    /// errorCallback. Only an unhandled type throws. For paired _EN/_SP types, the language value
    /// is the distance from the matching _EN member, so the _EN member always maps to language
    /// value 0.
    /// </summary>
    private static async Task DownloadModule(ModuleType moduleType, Action successCallback, Action<string> errorCallback)
    {
        switch (moduleType)
        {
            case ModuleType.CoordinateResponse_EN:
            case ModuleType.CoordinateResponse_SP:
                try
                {
                    // Downloads eight talkers, values 0 through 7, one after another. An exception
                    // on any talker skips the rest and reports only that message.
                    for (var i = Stimuli.SpatialRelease.Talker._0; (int)i < 8; ++i)
                    {
                        await SpatialReleaseLibrary.DownloadCRMTalker(i, (TalkerLanguage)(0 + (moduleType - ModuleType.CoordinateResponse_EN)));
                    }
                    successCallback();
                }
                catch (Exception ex)
                {
                    errorCallback(ex.Message);
                }
                break;
            case ModuleType.DichoticSentences_EN:
            case ModuleType.DichoticSentences_SP:
                try
                {
                    await Stimuli.DichoticSentences.DichoticSentencesLibrary.DownloadDichoticSentences((Stimuli.DichoticSentences.SentenceLanguage)(0 + (moduleType - ModuleType.DichoticSentences_EN)));
                    successCallback();
                }
                catch (Exception ex)
                {
                    errorCallback(ex.Message);
                }
                break;
            case ModuleType.Digits_EN:
            case ModuleType.Digits_SP:
                try
                {
                    await Stimuli.DigitSequence.DigitSequenceLibrary.DownloadDigits((AVDAT.AVDATLanguage)(0 + (moduleType - ModuleType.Digits_EN)));
                    successCallback();
                }
                catch (Exception ex)
                {
                    errorCallback(ex.Message);
                }
                break;
            case ModuleType.TENoise:
                try
                {
                    await Stimuli.PreBuiltNoise.PreBuiltNoiseLibrary.DownloadTEN();
                    successCallback();
                }
                catch (Exception ex)
                {
                    errorCallback(ex.Message);
                }
                break;
            case ModuleType.ACT:
                try
                {
                    await ACT.ACTLibrary.Download();
                    successCallback();
                }
                catch (Exception ex)
                {
                    errorCallback(ex.Message);
                }
                break;
            case ModuleType.AVDAT_EN:
            case ModuleType.AVDAT_SP:
                try
                {
                    await AVDAT.AVDATLibrary.DownloadAVDATAudio((AVDAT.AVDATLanguage)(0 + (moduleType - ModuleType.AVDAT_EN)));
                    successCallback();
                }
                catch (Exception ex)
                {
                    errorCallback(ex.Message);
                }
                break;
            case ModuleType.LetterNumber:
                try
                {
                    await Stimuli.LetterNumber.LetterNumberLibrary.DownloadLetterNumberAudio();
                    successCallback();
                }
                catch (Exception ex)
                {
                    errorCallback(ex.Message);
                }
                break;
            case ModuleType.ER40:
                try
                {
                    await Stimuli.ER40.ER40Library.DownloadER40Stimuli();
                    successCallback();
                }
                catch (Exception ex)
                {
                    errorCallback(ex.Message);
                }
                break;
            case ModuleType.KnowledgeBuilder:
                try {
                    await Stimuli.KnowledgeBuilder.KnowledgeBuilderLibrary.DownloadKnowledgeBuilderStimuli();
                    successCallback();
                }
                catch (Exception ex) {
                    errorCallback(ex.Message);
                }
                break;
            default:
                throw new NotImplementedException($"ModuleType download not implemented: {moduleType}");
        }
    }

    /// <summary>
    /// Returns true when any part of a module is still missing locally. It covers the same module
    /// types as DownloadModule and GetDownloadSize, and any other type throws.
    /// </summary>
    private static bool GetDownloadRequired(ModuleType module)
    {
        switch (module)
        {
            case ModuleType.CoordinateResponse_EN:
            case ModuleType.CoordinateResponse_SP:
                for (var i = Stimuli.SpatialRelease.Talker._0; (int)i < 8; ++i)
                {
                    // One missing talker out of the eight is enough to require the whole module
                    // again.
                    if (!SpatialReleaseLibrary.GetCRMTalkerAvailable(i, (TalkerLanguage)(0 + (module - ModuleType.CoordinateResponse_EN)))) return true;
                }
                return false;
            case ModuleType.DichoticSentences_EN:
            case ModuleType.DichoticSentences_SP:
                return !Stimuli.DichoticSentences.DichoticSentencesLibrary.GetDichoticSentencesAvailable((Stimuli.DichoticSentences.SentenceLanguage)(0 + (module - ModuleType.DichoticSentences_EN)));
            case ModuleType.Digits_EN:
            case ModuleType.Digits_SP:
                return !Stimuli.DigitSequence.DigitSequenceLibrary.GetDigitsAvailable((AVDAT.AVDATLanguage)(0 + (module - ModuleType.Digits_EN)));
            case ModuleType.TENoise:
                return !Stimuli.PreBuiltNoise.PreBuiltNoiseLibrary.GetTENAvailable();
            case ModuleType.ACT:
                return !ACT.ACTLibrary.IsAvailable;
            case ModuleType.AVDAT_EN:
            case ModuleType.AVDAT_SP:
                return !AVDAT.AVDATLibrary.GetAVDATAudioAvailable((AVDAT.AVDATLanguage)(0 + (module - ModuleType.AVDAT_EN)));
            case ModuleType.LetterNumber:
                // The offset from LetterNumber to itself is always 0, so only gender value 0 is
                // checked here.
                return !Stimuli.LetterNumber.LetterNumberLibrary.GetLetterNumberAudioAvailable((Stimuli.LetterNumber.LetterNumberGender)(0 + (module - ModuleType.LetterNumber)));
            case ModuleType.ER40:
                return !Stimuli.ER40.ER40Library.GetStimuliAvailable();
            case ModuleType.KnowledgeBuilder:
                return !Stimuli.KnowledgeBuilder.KnowledgeBuilderLibrary.GetStimuliAvailable();
            default:
                throw new NotImplementedException($"ModuleType not implemented: {module}");
        }
    }

    /// <returns>Returns the estiamted download size in MB</returns>
    private static int GetDownloadSize(ModuleType module)
    {
        // Whole-megabyte estimates used only for the confirmation dialog. Example: needing both
        // CoordinateResponse variants adds 700 MB.
        switch (module)
        {
            case ModuleType.CoordinateResponse_EN:
            case ModuleType.CoordinateResponse_SP:
                return 350;
            case ModuleType.DichoticSentences_EN:
            case ModuleType.DichoticSentences_SP:
                return 3;
            case ModuleType.Digits_EN:
            case ModuleType.Digits_SP:
                return 1;
            case ModuleType.TENoise:
                return 50;
            case ModuleType.ACT:
                return 4;
            case ModuleType.AVDAT_EN:
            case ModuleType.AVDAT_SP:
                return 1;
            case ModuleType.LetterNumber:
                return 4;
            case ModuleType.ER40:
                return 29;
            case ModuleType.KnowledgeBuilder:
                return 10;
            default:
                throw new NotImplementedException($"ModuleType not implemented: {module}");
        }
    }

    /// <summary>
    /// Loads the logged-in user's protocol set and key at the current session and element numbers.
    /// userName is only passed through to the recursive call. On ElementExceedsSessionLimit it
    /// moves to the next session at element 0 and tries again. Example: element 9 in an 8-element
    /// session 2 becomes session 3 element 0. This repeats until another status comes back.
    /// </summary>
    public bool PrepareProtocol(string userName) {
        var result = ProtocolManager.TryUpdateProtocol(RALNOFENScience.ProtocolSet, RALNOFENScience.ProtocolKey, ProtocolManager.SessionNumber, ProtocolManager.ElementNumber);
        switch (result) {
            case ProtocolStatus.Success:
                return true;    // No further loading required
            // Incomplete counts as loaded here. StartStudy later treats the same status as the
            // study being finished.
            case ProtocolStatus.Incomplete:
                return true;
            case ProtocolStatus.Uninitialized:
                Debug.LogError("Uninitialized");
                ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly, "Protocol Failure",
                    $"Failed to load or locate protocol set \"{RALNOFENScience.ProtocolSet}\".\n\nChange to valid value, like \"DefaultSet\", before proceeding.");
                return false;
            case ProtocolStatus.InvalidProtocol:
                Debug.LogError("Invalid Protocol");
                ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly, "Protocol Failure",
                    $"Invalid protocolKey \"{RALNOFENScience.ProtocolKey}\".\n\nChange to a valid value before proceeding.");
                return false;
            case ProtocolStatus.ElementExceedsSessionLimit:
                // This condition can occur if a new protocol is being applied.
                Debug.LogError("Session Element Limit Exceeded");
                ProtocolManager.SessionNumber++;
                ProtocolManager.ElementNumber = 0;
                return PrepareProtocol(userName);
            // Fewer sessions than expected, or any status not listed, ends with a generic error
            // dialog showing the status code.
            case ProtocolStatus.NoSessionsRemaining:
            default:
                Debug.LogError($"Unexpected ProtocolStatus: {result}");
                ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly, "Load user error",
                    $"There was an error - unable to Initiate Study.  Error code: {result}");
                return false;
        }
    }

    /// <summary>
    /// Delete buttons follow admin access. The start button is enabled, and coloured blue instead
    /// of grey, only while a row is selected.
    /// </summary>
    private void UpdateUI() {
        foreach (var values in userButtons.Values) {
            values.DeleteButtonVisibility(SettingsMenu.HasAdminAccess);
        }

        deviceUnlockedText.SetActive(!PlayerData.GlobalData.IsLocked);

        startButton.interactable = selectedUserButton != null;
        if (!startButton.interactable) {
            startButton.GetComponent<Image>().color = new Color32(62, 62, 62, 255);
        }
        else {
            startButton.GetComponent<Image>().color = new Color32(83, 177, 255, 255);
        }
    }

    /// <summary>
    /// Battery lookups are scoped to the user only when the user has per-user batteries; otherwise
    /// null selects no user. It returns true as soon as Launch finishes or the download is started,
    /// without waiting for the background download.
    /// </summary>
    private async Task<bool> LoadUser(string userName) {
        // Update download path
        BatterySerialization.SetUser(RALNOFENScience.HasUserBatteries ? userName : null);

        if (RALNOFENScience.AllDownloaded) {
            await Launch();
        }
        else {
            DownloadRequirements(Launch, RALNOFENScience.ServerCode);
        }
        return true;
    }

    /// <summary>
    /// Deletion happens only after an Ok answer. Negative does nothing, and any other response is
    /// only logged.
    /// </summary>
    private void RequestDeleteUser(string userName) {
        ModalDialog.ShowSimpleModal(ModalDialog.Mode.YesNo,
            "Confirm Delete",
            "Are you sure you want to delete user \"" + userName + "\"?",
            response => {
                switch (response) {
                    case ModalDialog.Response.Ok:
                        DeleteUser(userName);
                        break;
                    case ModalDialog.Response.Negative:
                        break;
                    default:
                        Debug.LogError($"Unrecognized ModalDialog.Response: {response}");
                        break;
                }
            });
    }

    /// <summary>
    /// Removes the stored data, the user's batteries and the per-user protocol before the row. The
    /// row's separator stays until the next rebuild. A missing row is only logged, because the
    /// stored data is already gone by then.
    /// </summary>
    private void DeleteUser(string userName) {
        // Delete user data
        PlayerData.DeleteUserData(userName);

        // Delete user batteries
        BatterySerialization.DeleteUserBatteries(userName);

        // Delete user protocol
        ProtocolManager.DeleteProtocol(userName);       

        if (userButtons.ContainsKey(userName)) {
            // Delete button
            Destroy(userButtons[userName].gameObject);
            userButtons.Remove(userName);
        }
        else {
            Debug.Log("Failed to find button associate with userName: " + userName);
        }
    }

    /// <summary>
    /// Only the input dialog is shown here. Login, validation and saving all happen in
    /// EditSessionSubmitted.
    /// </summary>
    private void EditSessionNumber() {
        ModalDialog.ShowInputModal(ModalDialog.Mode.OkCancel,
            "Edit Session",
            "Enter new session number.",
            EditSessionSubmitted,
            null,
            InputField.ContentType.IntegerNumber
        );
    }

    /// <summary>
    /// Logs in the selected user and loads their protocol, so ElementNumber and currentSession
    /// refer to that user. It then opens a dropdown of the session's element names with the current
    /// element preselected. IndexOf picks the first matching name and gives -1 when none matches.
    /// </summary>
    private void EditSessionElementNumber() {
        string newUserName = selectedUserButton.UserName;
        if (string.IsNullOrEmpty(newUserName)) { return; }
        if (!PlayerData.LogIn(selectedUserButton.UserName, LogManager.ClearAllLogs)) {
            return;
        }
        if (!PrepareProtocol(newUserName)) {
            return;
        }

        // Get current element name
        int elementNumber = PlayerData.GetInt("ElementNumber");
        // ElementNumber must be a valid index into the current session's elements; otherwise this
        // indexing throws.
        var sessionElement = ProtocolManager.currentSession.sessionElements[elementNumber].Element;

        SessionElementType parsedType;
        if (!Enum.TryParse(sessionElement.ElementType, out parsedType)) {
            Debug.LogError("Unable to parse current element type: " + sessionElement.ElementType + " into valid SessionElementType enum");
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly, "Error", "An unexpected error occurred while trying to parse the user's protocol. Please contact the developer.");
            return;
        }

        // Passing false skips reloading, because the protocol was prepared just above.
        var elementList = GetSessionElementNames(false).ToList();
        string currentSessionName = parsedType == SessionElementType.Battery ? ((BatterySessionElement)sessionElement).batteryName : parsedType.ToString();
        int elementListIndex = elementList.IndexOf(currentSessionName);
        ModalDialog.ShowDropdownModal(
            "Edit Session element",
            "Choose the element the user will run next time they are loaded. Current element is <b>" + currentSessionName + "</b>.",
            elementList,
            EditSessionElementSubmitted,
            null,
            InputField.ContentType.IntegerNumber,
            elementListIndex
        );
    }

    /// <summary>
    /// A lazy iterator: nothing, including the optional protocol load, runs until the caller
    /// enumerates it. Battery elements yield their battery name and other elements yield their type
    /// string, so list order matches element indices.
    /// </summary>
    private IEnumerable<string> GetSessionElementNames(bool loadProtocol) {
        if  (loadProtocol){
            string newUserName = selectedUserButton.UserName;
            if (string.IsNullOrEmpty(newUserName)) { yield break; }

            if (!PrepareProtocol(newUserName)) {
                yield break;
            }
        }

        // Moves the protocol to the user's stored session and element before the names are read
        // from currentSession.
        ProtocolManager.SetSession(RALNOFENScience.SessionNumber, PlayerData.GetInt("ElementNumber"));

        foreach (var element in ProtocolManager.currentSession.sessionElements.Select(x => x.Element)) {       
                SessionElementType parsedType;
                if (!Enum.TryParse(element.ElementType, out parsedType)) {
                    Debug.LogError("Unable to parse element type: " + element.ElementType + " into valid SessionElementType enum. Yielding "+ element.ElementType + " into list.");
                    // Unparseable types still yield an entry, which keeps each name at the same
                    // index as its element.
                    yield return element.ElementType;
                    continue;
                }
            
            string elementName = parsedType == SessionElementType.Battery ? ((BatterySessionElement)element).batteryName : element.ElementType;
            yield return elementName;
        }
    }

    private async Task Launch() {
        // The resume prompt appears only when a session is in progress and at least one element of
        // it has run. Otherwise the study starts fresh at once.
        if (ProtocolManager.SessionInProgress && ProtocolManager.nextSessionElementIndex > 0) {
            ModalDialog.ShowSimpleModal(
                ModalDialog.Mode.YesNo,
                "Resume Session",
                $"Session {ProtocolManager.SessionNumber + 1} was partially-completed.\n\n" + "Would you like to resume now?",
                null,
                ResumeSessionCallback
            );
        }
        else {
            await StartStudy(false);
        }
    }

    /// <summary>
    /// Ok resumes and then saves the user's data. Negative neither resumes nor starts the study.
    /// </summary>
    private async Task ResumeSessionCallback(ModalDialog.Response response)
    {
        switch (response) {
            case ModalDialog.Response.Ok:
                await StartStudy(true);
                PlayerData.Save();
                break;
            case ModalDialog.Response.Negative:
                break;
            default:
                Debug.LogError($"Unexpected ModalDialog.Response: {response}");
                break;
        }
    }

    private async Task StartStudy(bool resuming) {
        // The ProtocolManager call runs the next element. The switch below only logs or informs
        // and does not retry.
        var status = await ProtocolManager.ExecuteNextElement(resuming);
        switch (status) {
            case ProtocolStatus.NoSessionsRemaining:
                Debug.LogError("Received session finished message on start");
                break;
            // Incomplete is taken here as the whole study being finished, and the user is told so.
            case ProtocolStatus.Incomplete:
                Debug.Log("Finished");
                ModalDialog.ShowSimpleModal(ModalDialog.Mode.LandscapeOk, "Study Finished", "You are finished with the study.");
                break;
            case ProtocolStatus.Success:
                break;
            case ProtocolStatus.InvalidProtocol:
            case ProtocolStatus.Uninitialized:
            default:
                Debug.LogError($"Unexpected ProtocolStatus: {status}");
                break;
        }
    }

    #region U3F
    #region U3S1
    /// <summary>
    /// Only reachable while a row is selected, because UpdateUI disables the button otherwise. A
    /// user with a NexusConfig key goes to the Nexus login scene instead of the password prompt.
    /// </summary>
    private async void StartButtonPressed() {
        string userName = selectedUserButton.UserName;
        if (!PlayerData.LogIn(userName, LogManager.ClearAllLogs)) {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly, "Load Failed", "Unable to load user " + userName);
            return;
        }
        // Must run after LogIn, because PrepareProtocol reads the logged-in user's protocol
        // settings.
        if (!PrepareProtocol(userName)) {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly, "Load Failed", "Unable to load user " + userName);
            return;
        }
        if (PlayerData.HasKey("NexusConfig"))
        {
            StartCoroutine(LoadNexusLogin());
        }
        else
        {
            await CheckForPasswordAndLoadUser(userName);
        }
    }
    #endregion U3S1
    #region U3S2
    /// <summary>
    /// Collects the current session's password and the study password, skipping blank ones. Either
    /// one is accepted. With neither set, the user loads without a prompt. Requires PrepareProtocol
    /// to have set currentSession.
    /// </summary>
    public async Task CheckForPasswordAndLoadUser(string userName)
    {
        var correctPasswords = new List<string>();
        var sessionPassword = ProtocolManager.currentSession.GetPassword();
        if(!string.IsNullOrWhiteSpace(sessionPassword)) correctPasswords.Add(sessionPassword);
        var studyPassword = RALNOFENScience.StudyPassword;
        if(!string.IsNullOrWhiteSpace(studyPassword)) correctPasswords.Add(studyPassword);

        if (correctPasswords.Count > 0)
        {
            ModalDialog.ShowInputModal(ModalDialog.Mode.OkCancel,
                "Start Session",
                "Please enter the password to begin the session.",
                async (response, password) => await PasswordSubmitted(userName, response, password, correctPasswords),
                null,
                InputField.ContentType.Password
            );
        }
        else
        {
            await LoadUser(userName);
        }
    }

    private async Task PasswordSubmitted(string userName, ModalDialog.Response response, string password, IEnumerable<string> correctPasswords)
    {
        switch (response)
        {
            case ModalDialog.Response.Ok:

                // Both sides are trimmed and compared ignoring case. Example: " Alpha " matches a
                // stored "alpha".
                bool passwordMatches = correctPasswords.Any(correctPassword => String.Equals(password.Trim(), correctPassword.Trim(), StringComparison.InvariantCultureIgnoreCase));
                if (!passwordMatches)
                {
                    // A wrong entry reopens the prompt with the same callback and password list,
                    // so it repeats until a match or a cancel.
                    ModalDialog.ShowInputModal(ModalDialog.Mode.OkCancel,
                        "Wrong Password",
                        "Please enter the password to begin the session.",
                        async (r, p) => await PasswordSubmitted(userName, r, p, correctPasswords),
                        null,
                        InputField.ContentType.Password
                    );
                }
                else
                {
                    await LoadUser(userName);
                }
                break;
            case ModalDialog.Response.Negative:
                break;
            default:
                Debug.LogError($"Unexpected ModalDialog.Response: {response}");
                break;
        }
    }
    #endregion U3S2
    #region U3S3
    /// <summary>
    /// Logs in the selected user before validating, so SessionCount and the settings written below
    /// belong to that user. Valid input is 0 to SessionCount - 1. Example: with 4 sessions, 0 to 3
    /// are accepted. A valid entry resets the element to 0, reloads the protocol, saves and updates
    /// the row's label.
    /// </summary>
    private void EditSessionSubmitted(ModalDialog.Response response, string newSessionCountInput) {
        PlayerData.LogIn(selectedUserButton.UserName, LogManager.ClearAllLogs);
        // A failed parse leaves 0, which is why empty input is rejected separately below.
        int.TryParse(newSessionCountInput, out var newSessionCount);

        switch (response) {
            case ModalDialog.Response.Ok:
                // Example: the text -0 parses as 0 but is rejected by the minus check. 4 is
                // rejected when SessionCount is 4.
                if (newSessionCount >= RALNOFENScience.SessionCount || newSessionCount < 0 || 
                    string.IsNullOrEmpty(newSessionCountInput) || newSessionCountInput.Contains("-")) {
                    ModalDialog.ShowInputModal(ModalDialog.Mode.OkCancel,
                    "Invalid Session Number",
                    $"Please enter a number between 0 and {RALNOFENScience.SessionCount - 1}.",
                    EditSessionSubmitted,
                    null,
                    InputField.ContentType.IntegerNumber
                    );
                    return;
                }

                RALNOFENScience.SessionNumber = newSessionCount;
                // Each session change starts the user at its first element.
                ProtocolManager.ElementNumber = 0;
                ProtocolManager.TryUpdateProtocol(RALNOFENScience.ProtocolSet, RALNOFENScience.ProtocolKey, RALNOFENScience.SessionNumber, ProtocolManager.ElementNumber);

                PlayerData.Save();

                selectedUserButton.changeSessionValue(RALNOFENScience.SessionNumber);
                break;
            case ModalDialog.Response.Negative:
                break;
            default:
                Debug.LogError($"Unexpected ModalDialog.Response: {response}");
                break;
        }
    }

    /// <summary>
    /// Logs in the selected user and checks the chosen index against the current session's element
    /// count. A valid index is stored as ElementNumber, and the protocol is reloaded and saved. An
    /// invalid index reopens the dropdown, which reloads the protocol for the selected user when
    /// enumerated.
    /// </summary>
    private void EditSessionElementSubmitted(ModalDialog.Response response, int selectionIndex) {
        PlayerData.LogIn(selectedUserButton.UserName, LogManager.ClearAllLogs);

        var sessionElements = ProtocolManager.currentSession.sessionElements;
        int elementCount = sessionElements.Count;

        switch (response) {
            case ModalDialog.Response.Ok:
                if (selectionIndex >= elementCount || selectionIndex < 0) {
                    ModalDialog.ShowDropdownModal(
                        "Invalid Element",
                        $"The element provided must be a number between 0 and { elementCount }.",
                        GetSessionElementNames(true),
                        EditSessionElementSubmitted,
                        null,
                        InputField.ContentType.IntegerNumber,
                        0
                    );
                    return;
                }

                PlayerData.SetInt("ElementNumber", selectionIndex);
                ProtocolManager.TryUpdateProtocol(RALNOFENScience.ProtocolSet, RALNOFENScience.ProtocolKey, RALNOFENScience.SessionNumber, ProtocolManager.ElementNumber);

                PlayerData.Save();
                break;
            case ModalDialog.Response.Negative:
                break;
            default:
                Debug.LogError($"Unexpected ModalDialog.Response: {response}");
                break;
        }
    }

    #endregion U3S3
    #endregion U3F
    #endregion U2S1
    #endregion U2F
    #endregion UFlow

    #endregion UMT
}
