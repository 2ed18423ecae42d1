/*
 * Drives a paged, sortable grid of tests through a provider delegate that QuickGrid calls for each
 * page. The provider sends the grid's window and sort column to the API and returns the rows with
 * the total count, or an empty page after a failure notice. Add and edit hand off to other pages
 * by navigation. Delete confirms, posts the test ID and rebuilds the provider when the server
 * reports success.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.QuickGrid;
using Radzen;
using System.Net.Http.Json;
using TestRecorder.Shared.Messages;
using TestRecorder.Web.Services;

namespace TestRecorder.Web.Pages
{
    [Route("/viewtests")]
    public partial class ViewTests
    {
        [Inject] private NotificationService NotificationService { get; set; }
        [Inject] private DialogService DialogService { get; set; }
        [Inject] private NavigationManager NavManager { get; set; }
        [Inject] private IApiService apiService { get; set; }

        private GridItemsProvider<TestMessage> testMessageProvider;
        private PaginationState pagination = new PaginationState { ItemsPerPage = 10 };
        private int numResults;

        protected override async Task OnInitializedAsync()
        {
            // Built once at initialization and again after each successful delete, so each call
            // reads the grid's current request.
            testMessageProvider = async req =>
            {
                // A page starting at row 30 with 10 rows sends skip 30 and limit 10. With no
                // sorted column, the sort falls back to Name.
                var param = new Dictionary<string, object>
                {
                    { "skip", req.StartIndex },
                    { "limit", req.Count },
                    { "sortBy", req.SortByColumn?.Title ?? "Name" },
                    { "sortByAsc", req.SortByAscending }
                };

                var response = await apiService.GetFromJsonAsync<TestResponseMessage>(
                    "Test/GetAllTestsSorted", param, req.CancellationToken);

                // The grid is filled only when the call succeeded and returned Data. A null
                // response also takes the error path.
                if (response?.IsSuccessful == true && response.Data != null)
                {
                    return GridItemsProviderResult.From(response.Data.Results, response.Data.TotalCount);
                }

                // A failed load shows its error and leaves the grid empty.
                var message = new NotificationMessage() { Severity = NotificationSeverity.Error, Summary = "Failed to get tests.", Detail = response?.ErrorMessage };
                NotificationService.Notify(message);
                return GridItemsProviderResult.From(new List<TestMessage>(), 0);
            };

            // Only present so the async override has an await; the method itself does no
            // asynchronous work.
            await Task.CompletedTask;
        }

        private void AddTest()
        {
            NavManager.NavigateTo("/addtest");
        }

        private void Edit(Guid? testId)
        {
            // A null testId yields /edittest?testId= with an empty value.
            NavManager.NavigateTo($"/edittest?testId={testId}");
        }

        private async Task Delete(Guid? testId)
        {
            // The dialog result is nullable, and only an explicit Yes (true) leads to the delete
            // request.
            bool? confirm = await DialogService.Confirm(
                "Are you sure you want to delete test?", "Delete",
                new ConfirmOptions() { OkButtonText = "Yes", CancelButtonText = "No" });

            if (confirm == true)
            {
                var testMessage = new TestMessage
                {
                    TestID = testId
                };

                // The request body carries only TestID; no other fields of the test are set.
                var result = await apiService.PostAsJsonAsync<TestMessage>("Test/DeleteTest", testMessage);
                if (result?.IsSuccessful == true)
                {
                    // Replaces the provider delegate with a new one, which is the only step here
                    // aimed at reloading the grid.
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
