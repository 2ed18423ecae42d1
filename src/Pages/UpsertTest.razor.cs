/*
 * Holds the state and handlers behind the add/edit test form. OnInitializedAsync looks for a
 * testId query value: with one it loads the record through apiService and sets the header to Edit,
 * without it the header is Add, and either way it then seeds CheckboxStates from the record's
 * SupportedTargets. HandleValidSubmit checks name, description and at least one ticked target,
 * rebuilds SupportedTargets from the ticked boxes, posts the message and returns to /viewtests on
 * success, while ShowError reports each failure as a notification.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Radzen;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using TestRecorder.Shared.Messages;
using TestRecorder.Web.Services;
using System.Linq.Expressions;

namespace TestRecorder.Web.Pages
{
    public partial class UpsertTest
    {
        [Inject]
        private NotificationService NotificationService { get; set; } = default!;

        [Inject]
        private NavigationManager NavManager { get; set; } = default!;
        [Inject]
        private IApiService apiService { get; set; } = default!;
        /// <summary>
        /// Shown in the page heading; stays null when the testId lookup fails.
        /// </summary>
        private string? HeaderAddEdit;

        private TestMessage testMessage = new TestMessage();

        /// <summary>
        /// After OnInitializedAsync holds one entry per AllPossibleTargets name; the page indexes
        /// it by exactly those names.
        /// </summary>
        private Dictionary<string, bool> CheckboxStates = new Dictionary<string, bool>();

        // Define all possible targets
        private readonly List<string> AllPossibleTargets = new List<string>
        {
            "F7 Feather",
            "F7 Core Compute",
            "Juego",
            "Clima",
            "AISU",
            "Project Lab",
            "Raspberry Pi",
            "Jetson Nano",
            "Meadow Mac",
            "Meadow Windows",
            "Meadow Linux",
            "CCM Ethernet Breakout",
            "GNSS Tracker"
        };
        protected override async Task OnInitializedAsync()
        {
            // Get the testId from the URL if available
            Uri uri = new Uri(NavManager.Uri);


            // testId arrives as StringValues, and ToString joins repeated values with commas, so
            // ?testId=3&testId=4 sends "3,4".
            if (Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(uri.Query).TryGetValue("testId", out var testId))
            {
                Dictionary<string, object?> queryParameters = new Dictionary<string, object?>() { { "testId", testId.ToString() } };
                var response = await apiService.GetFromJsonAsync<TestMessage>("Test/GetTest", queryParameters);

                // Needs both success and non-null Data; otherwise testMessage stays the fresh
                // empty instance and only a notification appears.
                if (response?.IsSuccessful == true && response?.Data != null)
                {
                    testMessage = response.Data;
                    HeaderAddEdit = "Edit";
                }
                else
                {
                    ShowError("Failed to get test.");
                }
            }
            else
            {
                HeaderAddEdit = "Add";
            }

            // Initialize CheckboxStates based on selected targets
            foreach (var target in AllPossibleTargets)
            {
                // A null SupportedTargets makes the chain null, and null == true is false, so
                // every box starts unticked for a new test.
                CheckboxStates[target] = testMessage?.SupportedTargets?.Contains(target) == true;
            }

        }
        private void ToggleTarget(bool isChecked, string target)
        {
            if (isChecked && !testMessage.SupportedTargets.Contains(target))
            {
                testMessage.SupportedTargets.Add(target);
            }
            else if (!isChecked && testMessage.SupportedTargets.Contains(target))
            {
                testMessage.SupportedTargets.Remove(target);
            }
        }

        private async Task HandleValidSubmit()
        {
            if (string.IsNullOrWhiteSpace(testMessage.TestName))
            {
                ShowError("Please enter a test name.");
                return;
            }

            if (string.IsNullOrWhiteSpace(testMessage.Description))
            {
                ShowError("Please enter a description.");
                return;
            }

            if (!CheckboxStates.Values.Any(s => s == true))
            {
                ShowError("Please select target platform(s).");
                return;
            }
            // Replaces the loaded list outright so unticked targets are dropped; ticking only
            // "Juego" and "AISU" yields exactly those two entries.
            testMessage.SupportedTargets = new List<string>();
            // Convert selected targets into a list and assign to testMessage
            foreach (var state in CheckboxStates)
            {
                if (state.Value)
                {
                    testMessage?.SupportedTargets?.Add(state.Key);
                }
            }

            var response = await apiService.PostAsJsonAsync<TestMessage>("Test/SaveTest", testMessage);

            if (response?.IsSuccessful == true)
            {
                // forceLoad false navigates inside the running app without reloading the page.
                NavManager.NavigateTo("/viewtests", forceLoad: false);
            }
            else
            {
                // ErrorMessage may be null, which leaves the message with nothing appended.
                ShowError("Failed to add the test result: " + response?.ErrorMessage);
            }
        }


        private void GoBack()
        {
            NavManager.NavigateTo("/viewtests", forceLoad: false);
        }

        private void ShowError(string errorMessage)
        {
            var message = new NotificationMessage
            {
                Severity = NotificationSeverity.Error,
                Summary = errorMessage
            };

            NotificationService.Notify(message);
        }
    }
}
