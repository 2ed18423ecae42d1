/*
 * Renders the add/edit test page as a Blazor render tree: a heading built from HeaderAddEdit, then
 * an EditForm bound to testMessage whose text inputs and per-target checkboxes write straight back
 * into testMessage and CheckboxStates. Submitting the form runs DataAnnotations validation first
 * and calls HandleValidSubmit only when it passes, while the Back button calls GoBack without
 * submitting. The checkbox block reads CheckboxStates by every name in AllPossibleTargets, so it
 * depends on OnInitializedAsync having filled that dictionary before those entries are rendered.
 */
#pragma warning disable 1591

namespace TestRecorder.Web.Pages
{
    #line default
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Components;
#nullable restore
#line 1 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"
using System.Net.Http;

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"
using System.Net.Http.Json;

#line default
#line hidden
#nullable disable
#nullable restore
#line 3 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 4 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"
using Microsoft.AspNetCore.Components.Forms;

#line default
#line hidden
#nullable disable
#nullable restore
#line 5 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"
using Microsoft.AspNetCore.Components.Routing;

#line default
#line hidden
#nullable disable
#nullable restore
#line 6 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"
using Microsoft.AspNetCore.Components.Web;

#line default
#line hidden
#nullable disable
#nullable restore
#line 7 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"
using Microsoft.AspNetCore.Components.Authorization;

#line default
#line hidden
#nullable disable
#nullable restore
#line 8 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;

#line default
#line hidden
#nullable disable
#nullable restore
#line 9 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"
using Microsoft.Extensions.Configuration;

#line default
#line hidden
#nullable disable
#nullable restore
#line 10 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"
using System.Linq.Expressions;

#line default
#line hidden
#nullable disable
#nullable restore
#line 11 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"
using Microsoft.AspNetCore.Components.WebAssembly.Http;

#line default
#line hidden
#nullable disable
#nullable restore
#line 12 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"
using System.ComponentModel;

#line default
#line hidden
#nullable disable
#nullable restore
#line 13 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"
using TestRecorder.Web;

#line default
#line hidden
#nullable disable
#nullable restore
#line 15 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"
using Radzen;

#line default
#line hidden
#nullable disable
#nullable restore
#line 16 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"
using Radzen.Blazor;

#line default
#line hidden
#nullable disable
#nullable restore
#line 18 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"
using TestRecorder.Shared.Messages;

#line default
#line hidden
#nullable disable
#nullable restore
#line 19 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"

#line default
#line hidden
#nullable disable
#nullable restore
#line 20 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\_Imports.razor"
using TestRecorder.Web.Services;

#line default
#line hidden
#nullable disable
    [global::Microsoft.AspNetCore.Components.RouteAttribute("/addtest")]
    [global::Microsoft.AspNetCore.Components.RouteAttribute("/edittest")]
    public partial class UpsertTest : global::Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998
        /// <summary>
        /// Each Open/Add call carries a sequence number tied to its position in the markup, not to
        /// the order things happen at runtime; the renderer matches frames between renders by these
        /// numbers, so a given number must always mark the same element position.
        /// </summary>
        protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "container mt-5");
            __builder.AddAttribute(2, "b-0z0fbig6c0");
            __builder.OpenElement(3, "h3");
            __builder.AddAttribute(4, "b-0z0fbig6c0");
#nullable restore
#line 73 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
// HeaderAddEdit is null until OnInitializedAsync sets it, and null adds no text, so the heading
// reads just " Test" meanwhile; afterwards it becomes "Add Test" or "Edit Test".
__builder.AddContent(5, HeaderAddEdit);

#line default
#line hidden
#nullable disable
            __builder.AddContent(6, " Test");
            __builder.CloseElement();
            __builder.AddMarkupContent(7, "\n\n    ");
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(8);
            // EditForm builds its EditContext from this object; when OnInitializedAsync replaces
            // testMessage with the loaded record, the changed Model reference makes EditForm
            // create a fresh EditContext on the next render, so bindings and validation follow the
            // new instance.
            __builder.AddComponentParameter(9, "Model", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Object>(
#nullable restore
#line 76 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
              testMessage

#line default
#line hidden
#nullable disable
            ));
            // Fires only after the EditContext validates cleanly through the
            // DataAnnotationsValidator below; because the callback is created with this page as
            // receiver, the page re-renders once HandleValidSubmit's task completes.
            __builder.AddComponentParameter(10, "OnValidSubmit", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Forms.EditContext>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Forms.EditContext>(this, 
#nullable restore
#line 77 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
                     HandleValidSubmit

#line default
#line hidden
#nullable disable
            )));
            // The form body is a fragment parameterised by the EditContext; the context argument
            // is not read here, since each input reaches the model through its own binding.
            __builder.AddAttribute(11, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder2) => {
                // Validates against the data annotation attributes on testMessage's type; a type
                // with no such attributes produces no errors, and then OnValidSubmit fires for any
                // input.
                __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.DataAnnotationsValidator>(12);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(13, "\n        ");
                __builder2.OpenElement(14, "div");
                __builder2.AddAttribute(15, "class", "form-group");
                __builder2.AddAttribute(16, "b-0z0fbig6c0");
                __builder2.OpenElement(17, "div");
                __builder2.AddAttribute(18, "class", "mb-3");
                __builder2.AddAttribute(19, "b-0z0fbig6c0");
                __builder2.AddMarkupContent(20, "<label for=\"testName\" class=\"form-label\" b-0z0fbig6c0>Test Name:</label>\n                ");
                __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputText>(21);
                __builder2.AddComponentParameter(22, "id", "testName");
                __builder2.AddComponentParameter(23, "class", "form-control");
                __builder2.AddComponentParameter(24, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 82 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
                                   testMessage.TestName

#line default
#line hidden
#nullable disable
                ));
                // The setter lambda writes the entered string back into testMessage.TestName; the
                // trailing testMessage.TestName argument only fixes the value type for inference.
                // InputText raises this on the change event, so the model updates when the field
                // loses focus, not per keystroke.
                __builder2.AddComponentParameter(25, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.String>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 82 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
                                                                                        __value => testMessage.TestName = __value, testMessage.TestName

#line default
#line hidden
#nullable disable
                ))));
                // Lets InputText derive the field identifier (testMessage, TestName) so validation
                // messages and CSS state attach to this field; InputBase throws at render if this
                // parameter is absent.
                __builder2.AddComponentParameter(26, "ValueExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => 
#nullable restore
#line 82 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
                                                                                                                                            testMessage.TestName

#line default
#line hidden
#nullable disable
                ));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(27, "\n\n            \n            ");
                __builder2.OpenElement(28, "div");
                __builder2.AddAttribute(29, "class", "mb-3");
                __builder2.AddAttribute(30, "b-0z0fbig6c0");
                __builder2.AddMarkupContent(31, "<label for=\"description\" class=\"form-label\" b-0z0fbig6c0>Description:</label>\n                ");
                __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputText>(32);
                __builder2.AddComponentParameter(33, "id", "description");
                __builder2.AddComponentParameter(34, "class", "form-control");
                __builder2.AddComponentParameter(35, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
#nullable restore
#line 91 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
                                   testMessage.Description

#line default
#line hidden
#nullable disable
                ));
                // Same two-way binding as the name field, writing into testMessage.Description on
                // change.
                __builder2.AddComponentParameter(36, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.String>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 91 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
                                                                                           __value => testMessage.Description = __value, testMessage.Description

#line default
#line hidden
#nullable disable
                ))));
                __builder2.AddComponentParameter(37, "ValueExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => 
#nullable restore
#line 91 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
                                                                                                                                                    testMessage.Description

#line default
#line hidden
#nullable disable
                ));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(38, "\n\n            \n            ");
                __builder2.OpenElement(39, "div");
                __builder2.AddAttribute(40, "class", "mb-3");
                __builder2.AddAttribute(41, "b-0z0fbig6c0");
                __builder2.AddMarkupContent(42, "<label for=\"TargetPlatform\" class=\"form-label\" b-0z0fbig6c0>Target Platform(s):</label>\n                ");
                __builder2.OpenElement(43, "div");
                __builder2.AddAttribute(44, "class", "d-flex flex-wrap");
                __builder2.AddAttribute(45, "b-0z0fbig6c0");
#nullable restore
#line 99 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
                     // Guards the loop because CheckboxStates is filled only at the end of
                     // OnInitializedAsync; with a testId present the page renders while GetTest is
                     // awaited, and indexing the still-empty dictionary then would throw
                     // KeyNotFoundException. Without a testId nothing is awaited and the
                     // dictionary is full before the first render.
                     if (CheckboxStates.Any())
                    {
                        

#line default
#line hidden
#nullable disable
#nullable restore
#line 101 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
                         // Iterates the fixed target list rather than the dictionary, so
                         // checkboxes keep the list's order; every name must also be a key in
                         // CheckboxStates, which holds because OnInitializedAsync seeds it from
                         // this same list.
                         foreach (var target in AllPossibleTargets)
                        {

#line default
#line hidden
#nullable disable
                // Sequence numbers 46 to 60 repeat for each target; with no @key, entries are
                // matched by position across renders, which holds here because the list never
                // changes order or length.
                __builder2.OpenElement(46, "div");
                __builder2.AddAttribute(47, "class", "form-check form-check-inline mx-2");
                __builder2.AddAttribute(48, "b-0z0fbig6c0");
                __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputCheckbox>(49);
                // The checkbox id and the label's for both come from "chk-" plus the name, e.g.
                // "chk-Raspberry Pi", so clicking a label toggles its own box; names with spaces
                // give ids containing spaces.
                __builder2.AddComponentParameter(50, "id", "chk-" + target);
                __builder2.AddComponentParameter(51, "class", "form-check-input");
                __builder2.AddComponentParameter(52, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
#nullable restore
#line 104 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
                                            CheckboxStates[target]

#line default
#line hidden
#nullable disable
                ));
                // The lambda captures the foreach variable, which C# creates afresh per iteration,
                // so each checkbox writes only its own key; this changes CheckboxStates alone, and
                // SupportedTargets is rebuilt from it at submit time.
                __builder2.AddComponentParameter(53, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Boolean>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
#nullable restore
#line 104 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
                                                                                                        __value => CheckboxStates[target] = __value, CheckboxStates[target]

#line default
#line hidden
#nullable disable
                ))));
                __builder2.AddComponentParameter(54, "ValueExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Boolean>>>(() => 
#nullable restore
#line 104 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
                                                                                                                                            CheckboxStates[target]

#line default
#line hidden
#nullable disable
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(55, "\n                                ");
                __builder2.OpenElement(56, "label");
                __builder2.AddAttribute(57, "for", "chk-" + target);
                __builder2.AddAttribute(58, "class", "form-check-label");
                __builder2.AddAttribute(59, "b-0z0fbig6c0");
#nullable restore
#line 105 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
__builder2.AddContent(60, target);

#line default
#line hidden
#nullable disable
                __builder2.CloseElement();
                __builder2.CloseElement();
#nullable restore
#line 108 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
                        }
                    }

#line default
#line hidden
#nullable disable
                // Closes, in order, the d-flex wrapper, the Target Platform mb-3 block and the
                // form-group div opened at the top of the form body.
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(61, "\n\n        \n        ");
                __builder2.OpenElement(62, "div");
                __builder2.AddAttribute(63, "class", "d-flex justify-content-between");
                __builder2.AddAttribute(64, "b-0z0fbig6c0");
                // type="button" keeps this from submitting the form, so Back leaves through GoBack
                // with no validation or save.
                __builder2.OpenElement(65, "button");
                __builder2.AddAttribute(66, "type", "button");
                __builder2.AddAttribute(67, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
#nullable restore
#line 118 "D:\Work\TestRecorder\TestRecorder\TestRecorder.Web\Pages\UpsertTest.razor"
                                     GoBack

#line default
#line hidden
#nullable disable
                ));
                __builder2.AddAttribute(68, "class", "btn btn-secondary");
                __builder2.AddAttribute(69, "b-0z0fbig6c0");
                __builder2.AddContent(70, "Back");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(71, "\n            ");
                // The only submit control; pressing it, or Enter inside a text input, triggers
                // validation and then HandleValidSubmit.
                __builder2.AddMarkupContent(72, "<button type=\"submit\" class=\"btn btn-primary\" b-0z0fbig6c0>Submit</button>");
                __builder2.CloseElement();
            }
            ));
            // Closes the EditForm component and then the outer container div.
            __builder.CloseComponent();
            __builder.CloseElement();
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
