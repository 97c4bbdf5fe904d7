// Stands for the absent CreateUserMenu: it asks for the user ID (several IDs, separated by commas, for a batch), and adds
// the users that were created on the RALNOFENServer stand-in; others are refused. It offers no Nexus sign-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LightJson;
using RALNOFEN.MonoUtility;
using RALNOFEN.UI.Dialogs;
using UnityEngine;
using UnityEngine.UI;

public static class CreateUserMenu
{
    public static void OnlineOnlyAsync(StatusPanel statusPanel, string gameName,
        Func<string, JsonObject, Task<bool>> addUser, Func<string, JsonObject, Task<bool>> addUserBatch,
        Action usersChanged, Action nexusUser)
    {
        ModalDialog.ShowInputModal(ModalDialog.Mode.OkCancel,
            "Create User",
            "Enter the user ID given by the study (several IDs separated by commas).",
            async (response, text) =>
            {
                if (response != ModalDialog.Response.Ok)
                {
                    return;
                }

                string[] userNames = (text ?? "").Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).ToArray();
                if (userNames.Length == 1)
                {
                    await AddUser(statusPanel, gameName, userNames[0], addUser, usersChanged);
                }
                else if (userNames.Length > 1)
                {
                    await AddUsers(statusPanel, gameName, userNames, addUserBatch, usersChanged);
                }
            },
            null,
            InputField.ContentType.Standard);
    }

    private static async Task AddUser(StatusPanel statusPanel, string gameName, string userName,
        Func<string, JsonObject, Task<bool>> addUser, Action usersChanged)
    {
        JsonObject serverData = RALNOFENServer.GetUser(gameName, userName);
        if (serverData == null)
        {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly, "User Creation Error",
                "User " + userName + " was not found on the server.");
            return;
        }

        try
        {
            await addUser(userName, serverData);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly, "User Creation Error", e.Message);
        }

        usersChanged?.Invoke();
    }

    private static async Task AddUsers(StatusPanel statusPanel, string gameName, string[] userNames,
        Func<string, JsonObject, Task<bool>> addUserBatch, Action usersChanged)
    {
        var errors = new List<string>();
        statusPanel.gameObject.SetActive(true);
        statusPanel.Title = "Creating Users";
        foreach (string userName in userNames)
        {
            JsonObject serverData = RALNOFENServer.GetUser(gameName, userName);
            if (serverData == null)
            {
                errors.Add(userName + ": not found on the server.");
                continue;
            }

            try
            {
                if (!await addUserBatch(userName, serverData))
                {
                    errors.Add(userName + ": " + serverData.Get("errorMessage", "failed").AsString);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                errors.Add(userName + ": " + e.Message);
            }
        }
        statusPanel.gameObject.SetActive(false);

        usersChanged?.Invoke();
        ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly, "Create Users",
            errors.Count == 0 ? $"Created {userNames.Length} users." : "Some users were not created:\n\n" + string.Join("\n", errors));
    }
}
