/*
 * Lets the user add a new test result or edit an existing one, with the page built in code through
 * RenderTreeBuilder rather than Razor markup. On initialization it loads every test from the API.
 * If the query string carries both testId and resultId, it also loads that result for editing;
 * otherwise it starts an empty add form whose timestamps are the current local time. All inputs
 * read and write the shared testResultMessage object, except the test picker, which writes
 * selectedTestId and refills the target-platform choices from that test's supported targets. On a
 * valid submit, HandleValidSubmit runs its own checks, converts both timestamps to UTC, copies in
 * the test ID and name, and posts the message, showing failures as Radzen error notifications.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.WebUtilities;
using Radzen;
using TestRecorder.Shared.Messages;
using TestRecorder.Web.Services;

namespace TestRecorder.Web.Pages;

/// <summary>
/// Both routes reach the same component, and the route does not choose the mode. Only the presence
/// of the testId and resultId query values decides between Add and Edit.
/// </summary>
[Route("/addtestresult")]
[Route("/edittestresult")]
public class UpsertTestResult : ComponentBase
{
    /// <summary>
    /// The injected services are nullable but are dereferenced with the null-forgiving operator.
    /// This relies on Blazor filling them before OnInitializedAsync and the event handlers run.
    /// </summary>
    [Inject]
    private NotificationService? NotificationService { get; set; }

    [Inject]
    private NavigationManager? NavManager { get; set; }

    [Inject]
    private IApiService? apiService { get; set; }

    /// <summary>
    /// Null until OnInitializedAsync sets it. If loading the tests fails, it stays null and the
    /// heading shows only " Test Result".
    /// </summary>
    private string? HeaderAddEdit;

    /// <summary>
    /// Sequence numbers here and in BuildFormContent are fixed literals, because Blazor's diff
    /// matches frames across renders by them. Computing them or reordering them would break that
    /// matching. EditForm calls OnValidSubmit only after the DataAnnotationsValidator in the form
    /// content passes.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container mt-5");
        builder.OpenElement(2, "h3");
        builder.AddContent(3, HeaderAddEdit);
        builder.AddContent(4, " Test Result");
        builder.CloseElement();
        builder.OpenComponent<EditForm>(5);
        builder.AddComponentParameter(6, "Model", testResultMessage);
        builder.AddComponentParameter(7, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
        // The EditContext passed to the fragment is ignored, and all the fields are emitted by
        // BuildFormContent into the form's builder.
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder => BuildFormContent(formBuilder)));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Inside each foreach loop the same sequence numbers are reused on every pass, which is the
    /// usual pattern for repeated frames at one place in the tree.
    /// </summary>
    private void BuildFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        // Test selection
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "row");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "form-group col-md-12");
        builder.AddMarkupContent(5, "<label for=\"testName\">Test Name:</label>");
        // Bound to selectedTestId, not to testResultMessage.TestID. The message's TestID is only
        // overwritten from this value at submit time.
        builder.OpenComponent<InputSelect<Guid?>>(6);
        builder.AddComponentParameter(7, "class", "form-control");
        builder.AddComponentParameter(8, "Value", selectedTestId);
        // After storing the pick, the target-platform options are rebuilt for that test. The
        // previously chosen TargetPlatform is not cleared, so it can still hold a value from
        // another test's list.
        builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, value =>
        {
            selectedTestId = value;
            TestChanged();
        }));
        builder.AddComponentParameter(10, "ValueExpression", (Expression<Func<Guid?>>)(() => selectedTestId));
        builder.AddComponentParameter(11, "ChildContent", (RenderFragment)(optionsBuilder =>
        {
            // The leading option has an empty value and is what the select shows while no test is
            // chosen.
            optionsBuilder.AddMarkupContent(12, "<option value>-- Select an Item --</option>");
            foreach (var t in AllTests)
            {
                optionsBuilder.OpenElement(13, "option");
                optionsBuilder.AddAttribute(14, "checked", testResultMessage?.TestID == t.TestID);
                optionsBuilder.AddAttribute(15, "value", t.TestID);
                optionsBuilder.AddContent(16, t.TestName);
                optionsBuilder.CloseElement();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // Started and completed dates
        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "row");
        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "form-group col-md-6");
        builder.OpenComponent<Radzen.Blazor.RadzenLabel>(21);
        builder.AddComponentParameter(22, "Text", "Select Started Date");
        builder.AddComponentParameter(23, "Style", "display: block;");
        builder.CloseComponent();
        // The date pickers bind straight to the message's nullable timestamps. A cleared picker
        // leaves null, which HandleValidSubmit rejects.
        builder.OpenComponent<Radzen.Blazor.RadzenDatePicker<DateTime?>>(24);
        builder.AddComponentParameter(25, "ShowTime", true);
        builder.AddComponentParameter(26, "ShowSeconds", true);
        builder.AddComponentParameter(27, "HoursStep", "1.5");
        builder.AddComponentParameter(28, "MinutesStep", "5");
        builder.AddComponentParameter(29, "SecondsStep", "10");
        builder.AddComponentParameter(30, "DateFormat", "MM/dd/yyyy HH:mm");
        builder.AddComponentParameter(31, "HourFormat", "12");
        builder.AddComponentParameter(32, "Value", testResultMessage.StartedTimestamp);
        builder.AddComponentParameter(33, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value =>
        {
            testResultMessage.StartedTimestamp = value;
        }));
        builder.AddComponentParameter(34, "ValueExpression", (Expression<Func<DateTime?>>)(() => testResultMessage.StartedTimestamp));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "form-group col-md-6");
        builder.OpenComponent<Radzen.Blazor.RadzenLabel>(37);
        builder.AddComponentParameter(38, "Text", "Select Completed Date");
        builder.AddComponentParameter(39, "Style", "display: block; margin-top: 8px;");
        builder.CloseComponent();
        builder.OpenComponent<Radzen.Blazor.RadzenDatePicker<DateTime?>>(40);
        builder.AddComponentParameter(41, "ShowTime", true);
        builder.AddComponentParameter(42, "ShowSeconds", true);
        builder.AddComponentParameter(43, "HoursStep", "1.5");
        builder.AddComponentParameter(44, "MinutesStep", "5");
        builder.AddComponentParameter(45, "SecondsStep", "10");
        builder.AddComponentParameter(46, "DateFormat", "MM/dd/yyyy HH:mm");
        builder.AddComponentParameter(47, "HourFormat", "12");
        builder.AddComponentParameter(48, "Value", testResultMessage.CompletedTimestamp);
        builder.AddComponentParameter(49, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value =>
        {
            testResultMessage.CompletedTimestamp = value;
        }));
        builder.AddComponentParameter(50, "ValueExpression", (Expression<Func<DateTime?>>)(() => testResultMessage.CompletedTimestamp));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // Target platform and OS version
        builder.OpenElement(51, "div");
        builder.AddAttribute(52, "class", "row");
        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "form-group col-md-6");
        builder.AddMarkupContent(55, "<label for=\"TargetPlatform\">Target Platform:</label>");
        // The options come from SelectedTestTargetPlatforms, which is empty until a test is picked
        // or an edited result is loaded.
        builder.OpenComponent<InputSelect<string>>(56);
        builder.AddComponentParameter(57, "id", "TargetPlatform");
        builder.AddComponentParameter(58, "class", "form-control");
        builder.AddComponentParameter(59, "Value", testResultMessage.TargetPlatform);
        builder.AddComponentParameter(60, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
        {
            testResultMessage.TargetPlatform = value;
        }));
        builder.AddComponentParameter(61, "ValueExpression", (Expression<Func<string>>)(() => testResultMessage.TargetPlatform));
        builder.AddComponentParameter(62, "ChildContent", (RenderFragment)(optionsBuilder =>
        {
            optionsBuilder.AddMarkupContent(63, "<option value>Select Target Platform ...</option>");
            // TestChanged can store null when the test is not found or has no SupportedTargets, so
            // the fallback avoids iterating null. For a test whose SupportedTargets holds two
            // strings, this yields the placeholder plus two options.
            foreach (var s in SelectedTestTargetPlatforms ?? new List<string>())
            {
                optionsBuilder.OpenElement(64, "option");
                optionsBuilder.AddAttribute(65, "value", s);
                optionsBuilder.AddContent(66, s);
                optionsBuilder.CloseElement();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(67, "div");
        builder.AddAttribute(68, "class", "form-group col-md-6");
        builder.AddMarkupContent(69, "<label for=\"MeadowOSVersion\">Meadow OS Version:</label>");
        builder.OpenComponent<InputText>(70);
        builder.AddComponentParameter(71, "id", "MeadowOSVersion");
        builder.AddComponentParameter(72, "class", "form-control");
        builder.AddComponentParameter(73, "Value", testResultMessage.MeadowOSVersion);
        builder.AddComponentParameter(74, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
        {
            testResultMessage.MeadowOSVersion = value;
        }));
        builder.AddComponentParameter(75, "ValueExpression", (Expression<Func<string>>)(() => testResultMessage.MeadowOSVersion));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // Target info, run by and state
        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "class", "row");
        builder.OpenElement(78, "div");
        builder.AddAttribute(79, "class", "form-group col-md-4");
        builder.AddMarkupContent(80, "<label for=\"TargetInfo\">Target Info:</label>");
        builder.OpenComponent<InputText>(81);
        builder.AddComponentParameter(82, "id", "TargetInfo");
        builder.AddComponentParameter(83, "class", "form-control");
        builder.AddComponentParameter(84, "Value", testResultMessage.TargetInfo);
        builder.AddComponentParameter(85, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
        {
            testResultMessage.TargetInfo = value;
        }));
        builder.AddComponentParameter(86, "ValueExpression", (Expression<Func<string>>)(() => testResultMessage.TargetInfo));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(87, "div");
        builder.AddAttribute(88, "class", "form-group col-md-4");
        builder.AddMarkupContent(89, "<label for=\"TestRunBy\">Test Run By:</label>");
        builder.OpenComponent<InputText>(90);
        builder.AddComponentParameter(91, "id", "TestRunBy");
        builder.AddComponentParameter(92, "class", "form-control");
        builder.AddComponentParameter(93, "Value", testResultMessage.TestRunBy);
        builder.AddComponentParameter(94, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
        {
            testResultMessage.TestRunBy = value;
        }));
        builder.AddComponentParameter(95, "ValueExpression", (Expression<Func<string>>)(() => testResultMessage.TestRunBy));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(96, "div");
        builder.AddAttribute(97, "class", "form-group col-md-4");
        builder.AddMarkupContent(98, "<label for=\"State\">State:</label>");
        builder.OpenComponent<InputSelect<string>>(99);
        builder.AddComponentParameter(100, "id", "State");
        builder.AddComponentParameter(101, "class", "form-control");
        builder.AddComponentParameter(102, "Value", testResultMessage.State);
        builder.AddComponentParameter(103, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
        {
            testResultMessage.State = value;
        }));
        builder.AddComponentParameter(104, "ValueExpression", (Expression<Func<string>>)(() => testResultMessage.State));
        builder.AddComponentParameter(105, "ChildContent", (RenderFragment)(optionsBuilder =>
        {
            optionsBuilder.AddMarkupContent(106, "<option value>Select State ...</option>");
            // State is kept as a plain string, and these five literals are the only choices
            // besides the empty placeholder.
            foreach (var s in new List<string> { "NotRun", "Running", "Inconclusive", "Success", "Failed" })
            {
                optionsBuilder.OpenElement(107, "option");
                optionsBuilder.AddAttribute(108, "value", s);
                optionsBuilder.AddContent(109, s);
                optionsBuilder.CloseElement();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // Output lines
        builder.OpenElement(110, "div");
        builder.AddAttribute(111, "class", "form-group");
        builder.AddMarkupContent(112, "<label for=\"OutputInfo\">Output Info:</label>");
        // Output can be null after loading an existing result, so it is treated as no lines. Each
        // line renders as an alert, and clicking it removes the line.
        foreach (var op in testResultMessage.Output ?? Enumerable.Empty<string>())
        {
            builder.OpenElement(113, "div");
            builder.AddAttribute(114, "class", "alert alert-secondary");
            builder.AddAttribute(115, "role", "alert");
            // The lambda captures this pass's op, so each alert removes its own text.
            builder.AddAttribute(116, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveOutput(op)));
            builder.AddContent(117, op);
            builder.CloseElement();
        }
        // This text box edits only AddOutputValue. A line joins Output only when the Add Output
        // button calls AddOutput.
        builder.OpenComponent<InputText>(118);
        builder.AddComponentParameter(119, "id", "OutputInfo");
        builder.AddComponentParameter(120, "class", "form-control");
        builder.AddComponentParameter(121, "Value", AddOutputValue);
        builder.AddComponentParameter(122, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
        {
            AddOutputValue = value;
        }));
        builder.AddComponentParameter(123, "ValueExpression", (Expression<Func<string?>>)(() => AddOutputValue));
        builder.CloseComponent();
        builder.OpenElement(124, "button");
        // type="button" keeps these buttons from submitting the EditForm. Only the Submit button
        // below triggers validation and HandleValidSubmit.
        builder.AddAttribute(125, "type", "button");
        builder.AddAttribute(126, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddOutput));
        builder.AddAttribute(127, "class", "btn btn-secondary mt-2");
        builder.AddContent(128, "Add Output");
        builder.CloseElement();
        builder.CloseElement();

        // Back and submit buttons
        builder.OpenElement(129, "div");
        builder.AddAttribute(130, "class", "form-group text-center");
        builder.OpenElement(131, "button");
        builder.AddAttribute(132, "type", "button");
        builder.AddAttribute(133, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
        builder.AddAttribute(134, "class", "btn btn-secondary");
        builder.AddContent(135, "Back");
        builder.CloseElement();
        builder.AddMarkupContent(136, "<button type=\"submit\" class=\"btn btn-primary\">Submit</button>");
        builder.CloseElement();
    }

    /// <summary>
    /// Every path that gets a usable test list sets HeaderAddEdit. A failed call or an empty list
    /// only shows a notification, so AllTests stays empty and the header stays null.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        var result = await apiService!.GetFromJsonAsync<List<TestMessage>>("Test/GetAllTests");

        if (result?.IsSuccessful == true)
        {
            if (result.Data?.Any() == true)
            {
                AllTests = result.Data;

                // Check if have a test id and result id to edit the existing test
                var query = QueryHelpers.ParseQuery(new Uri(NavManager!.Uri).Query);
                // Both keys must be present. A URL with only testId falls through to Add mode.
                if (query.TryGetValue("testId", out var testId) &&
                    query.TryGetValue("resultId", out var resultId))
                {
                    HeaderAddEdit = "Edit";

                    // Each StringValues is turned into a string for the request, and multiple
                    // values for one key would be joined with commas.
                    var testResultResponse = await apiService!.GetFromJsonAsync<TestResultMessage>("TestResult/GetTestResult", new Dictionary<string, object> {
                        { "testId", testId.ToString() },
                        { "resultId", resultId.ToString() }
                            });

                    if (testResultResponse?.IsSuccessful == true && testResultResponse?.Data != null)
                    {
                        // The loaded message replaces the default one, so its Output may be null
                        // and its timestamps are whatever the API returned.
                        testResultMessage = testResultResponse.Data;

                        selectedTestId = testResultMessage.TestID;
                        // Done here as well as in TestChanged because setting selectedTestId in
                        // code does not fire the select's ValueChanged.
                        SelectedTestTargetPlatforms = AllTests?.FirstOrDefault(t => t.TestID == selectedTestId)?.SupportedTargets?.ToList();
                    }
                    else
                    {
                        // The header still reads "Edit" here, while the form keeps the default
                        // add-mode message. Submitting it would post a new, unsaved record.
                        ShowError("Failed to get test.");
                    }
                }
                else
                {
                    HeaderAddEdit = "Add";
                }
            }
            else
            {
                ShowError("No tests returned.");
            }
        }
        else
        {
            ShowError("Failed to get tests.");
        }
    }

    /// <summary>
    /// The field initializers run at construction, before OnInitializedAsync, so the first render
    /// has empty lists and a message with both timestamps set to the current local time.
    /// </summary>
    private List<string> SelectedTestTargetPlatforms = new List<string>();
    private List<TestMessage> AllTests = new List<TestMessage>();
    private Guid? selectedTestId;
    private TestResultMessage testResultMessage = new TestResultMessage
    {
        Output = new List<string>(),
        StartedTimestamp = DateTime.Now,
        CompletedTimestamp = DateTime.Now
    };

    /// <summary>
    /// The checks run in order and stop at the first failure, so at most one error notification
    /// appears per submit.
    /// </summary>
    private async Task HandleValidSubmit()
    {
        if (selectedTestId == null)
        {
            ShowError("Please select a test.");
            return;
        }

        if (testResultMessage.StartedTimestamp == null)
        {
            ShowError("Please select a started date.");
            return;
        }

        if (testResultMessage.CompletedTimestamp == null)
        {
            ShowError("Please select a completed date.");
            return;
        }

        // Example: started 10:00 and completed 09:59 is rejected, while equal timestamps pass.
        if (testResultMessage.StartedTimestamp > testResultMessage.CompletedTimestamp)
        {
            ShowError("Please select a started date that starts before completed date.");
            return;
        }

        if (testResultMessage.TargetPlatform == null)
        {
            ShowError("Please select a target platform.");
            return;
        }

        // Null was already caught above, so this catches an empty or whitespace string, such as
        // the placeholder option's empty value.
        if (string.IsNullOrWhiteSpace(testResultMessage.TargetPlatform))
        {
            ShowError("Please enter an target platform.");
            return;
        }

        if (string.IsNullOrWhiteSpace(testResultMessage.MeadowOSVersion))
        {
            ShowError("Please enter an Meadow OS Version.");
            return;
        }

        if (string.IsNullOrWhiteSpace(testResultMessage.TestRunBy))
        {
            ShowError("Please enter an test run by.");
            return;
        }

        // Unlike the text fields, State uses IsNullOrEmpty. Whitespace would pass here, but the
        // select only offers the five fixed values or the empty placeholder.
        if (string.IsNullOrEmpty(testResultMessage.State))
        {
            ShowError("Please select a state.");
            return;
        }

        // Convert to Utc
        testResultMessage.StartedTimestamp = testResultMessage.StartedTimestamp.Value.ToUniversalTime();
        // The converted values are written back into the bound message. If the save fails, the
        // form keeps showing these UTC values.
        testResultMessage.CompletedTimestamp = testResultMessage.CompletedTimestamp.Value.ToUniversalTime();

        testResultMessage.TestID = selectedTestId;
        // If selectedTestId matches no loaded test, TestName is set to null.
        testResultMessage.TestName = AllTests.FirstOrDefault(t => t.TestID == selectedTestId)?.TestName;

        // Process submission
        var saveResult = await apiService!.PostAsJsonAsync<TestResultMessage>("TestResult/SaveTestResult", testResultMessage);
        // The message is posted without further checks, and success navigates to the results list
        // without forcing a page reload.
        if (saveResult?.IsSuccessful == true)
        {
            NavManager!.NavigateTo("/viewtestresults", false);
        }
        else
        {
            // ErrorMessage may be null, in which case the notification ends with the colon and a
            // space.
            ShowError("Failed to add the test result: " + saveResult?.ErrorMessage);
        }
    }

    /// <summary>
    /// Holds the Output text box's contents between renders. AddOutput clears it to null after a
    /// successful append.
    /// </summary>
    private string? AddOutputValue;

    private void AddOutput()
    {
        if (!string.IsNullOrWhiteSpace(AddOutputValue))
        {
            // A null Output counts as no lines. Exact duplicates are rejected silently, and the
            // text box keeps its value.
            if (testResultMessage?.Output?.Any(o => o == AddOutputValue) != true)
            {
                // Append returns a lazy sequence, so Output is no longer a List after the first
                // add. Each later add wraps the previous sequence, and each render enumerates the
                // whole chain.
                testResultMessage!.Output = (testResultMessage.Output ?? Enumerable.Empty<string>()).Append(AddOutputValue);

                // Clearing the buffer empties the text box on the forced re-render.
                AddOutputValue = null;
                StateHasChanged();
            }
        }
    }

    /// <summary>
    /// Removes every line equal to the clicked text, not just one occurrence. A null Output stays
    /// null.
    /// </summary>
    private void RemoveOutput(string removeOutput)
    {
        testResultMessage.Output = testResultMessage?.Output?.Where(o => o != removeOutput);

        StateHasChanged();
    }

    /// <summary>
    /// Leaves without saving or asking, so any unsaved edits are lost.
    /// </summary>
    private void GoBack()
    {
        NavManager!.NavigateTo("/viewtestresults", false);
    }

    /// <summary>
    /// Becomes null when selectedTestId is null, matches no test, or that test has no
    /// SupportedTargets. The target-platform options then fall back to just the placeholder.
    /// </summary>
    private void TestChanged()
    {
        SelectedTestTargetPlatforms = AllTests?.FirstOrDefault(t => t.TestID == selectedTestId)?.SupportedTargets?.ToList();
    }

    /// <summary>
    /// Every validation and API failure on the page goes through this single error-severity
    /// notification, with the message as its summary.
    /// </summary>
    private void ShowError(string errorMessage)
    {
        NotificationService!.Notify(new NotificationMessage
        {
            Severity = NotificationSeverity.Error,
            Summary = errorMessage
        });
    }
}
