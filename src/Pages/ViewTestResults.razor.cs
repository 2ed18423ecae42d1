/*
 * Backs a paged, sortable grid of test results. The grid calls the provider built in
 * OnInitializedAsync for each page, and the provider forwards the requested window and sort to the
 * API, then returns the rows with the total count. Add and edit navigate to other pages. Delete
 * asks for confirmation, posts both IDs and rebuilds the provider on success.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.QuickGrid;
using Radzen;
using System.Net.Http.Json;
using TestRecorder.Shared.Messages;
using TestRecorder.Web.Services;

namespace TestRecorder.Web.Pages
{
    [Route("/viewtestresults")]
    public partial class ViewTestResults
    {
        [Inject] private NotificationService NotificationService { get; set; }
        [Inject] private NavigationManager NavManager { get; set; }
        [Inject] private IApiService apiService { get; set; }
        [Inject] private DialogService DialogService { get; set; }

        /// <summary>
        /// Stays null until OnInitializedAsync assigns it, and every assignment creates a new
        /// delegate instance.
        /// </summary>
        private GridItemsProvider<TestResultMessage> testResultMessageProvider;
        private PaginationState pagination = new PaginationState { ItemsPerPage = 10 };

        protected override async Task OnInitializedAsync()
        {
            testResultMessageProvider = async req =>
            {
                // Maps the grid request onto the API query: skip is the index of the first row and
                // limit is the row count. When no column is sorted, rows are ordered by
                // StartedTimestamp in the requested direction.
                var param = new Dictionary<string, object>
                {
                    { "skip", req.StartIndex },
                    { "limit", req.Count },
                    { "sortBy", req.SortByColumn?.Title ?? "StartedTimestamp" },
                    { "sortByAsc", req.SortByAscending }
                };

                var response = await apiService.GetFromJsonAsync<TestResultResponseMessage>(
                    "TestResult/GetAllTestResults", param, req.CancellationToken);

                // A null response or a missing Data counts as failure, the same as IsSuccessful
                // being false. With a null response, the notification Detail is also null.
                if (response?.IsSuccessful == true && response.Data != null)
                {
                    return GridItemsProviderResult.From(response.Data.Results, response.Data.TotalCount);
                }

                // A failed load shows its error and leaves the grid empty.
                var message = new NotificationMessage() { Severity = NotificationSeverity.Error, Summary = "Failed to get test results.", Detail = response?.ErrorMessage };
                NotificationService.Notify(message);
                return GridItemsProviderResult.From(new List<TestResultMessage>(), 0);
            };

            // No asynchronous work happens here; the await only gives the async method something
            // to await.
            await Task.CompletedTask;
        }

        private void AddTestResult()
        {
            NavManager.NavigateTo("/addtestresult");
        }

        private void Edit(Guid? testId, Guid? resultId)
        {
            // A null ID becomes an empty string in the interpolation, so two nulls give
            // /edittestresult?testId=&resultId=.
            NavManager.NavigateTo($"/edittestresult?testId={testId}&resultId={resultId}");
        }

        private async Task Delete(Guid? testId, Guid? resultId)
        {
            // Confirm returns bool?, so only Yes continues. No, or closing the dialog, skips the
            // delete.
            bool? confirm = await DialogService.Confirm(
                "Are you sure you want to delete test result?", "Delete",
                new ConfirmOptions() { OkButtonText = "Yes", CancelButtonText = "No" });

            if (confirm == true)
            {
                var testResult = new TestResultMessage
                {
                    TestID = testId,
                    ResultID = resultId
                };

                var result = await apiService.PostAsJsonAsync<TestResultMessage>("TestResult/DeleteTestResult", testResult);
                if (result?.IsSuccessful == true)
                {
                    // Re-running initialization assigns a fresh provider delegate, and nothing
                    // else in this page refreshes the grid after a delete.
                    await OnInitializedAsync();
                }
                else
                {
                    var message = new NotificationMessage() { Severity = NotificationSeverity.Error, Summary = result?.ErrorMessage };
                    NotificationService.Notify(message);
                }
            }
        }
    }
}
