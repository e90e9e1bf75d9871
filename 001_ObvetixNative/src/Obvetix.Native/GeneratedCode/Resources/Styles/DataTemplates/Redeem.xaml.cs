/*
 * Fills this resource dictionary with eight keyed data templates, each built on demand by its
 * loader, plus a selector using seven.
 */
namespace __XamlGeneratedCode__
{
    public partial class __Type819F68FC4346363F : global::Microsoft.Maui.Controls.ResourceDictionary
    {
        /// <summary>
        /// The selector gets the same template instances that were added under their keys;
        /// "templateSearchHeader" is not given to it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        private void InitializeComponent()
        {
            global::Microsoft.Maui.Controls.DataTemplate __templateLearnCard_DataTemplate = new global::Microsoft.Maui.Controls.DataTemplate();
            global::Microsoft.Maui.Controls.DataTemplate __templateReward_DataTemplate = new global::Microsoft.Maui.Controls.DataTemplate();
            global::Microsoft.Maui.Controls.DataTemplate __templateDisclaimer_DataTemplate = new global::Microsoft.Maui.Controls.DataTemplate();
            global::Microsoft.Maui.Controls.DataTemplate __templateSearchItem_DataTemplate = new global::Microsoft.Maui.Controls.DataTemplate();
            global::Microsoft.Maui.Controls.DataTemplate __templateSearchHeader_DataTemplate = new global::Microsoft.Maui.Controls.DataTemplate();
            global::Microsoft.Maui.Controls.DataTemplate __templateRewardGoal_DataTemplate = new global::Microsoft.Maui.Controls.DataTemplate();
            global::Microsoft.Maui.Controls.DataTemplate __templateTitle_DataTemplate = new global::Microsoft.Maui.Controls.DataTemplate();
            global::Microsoft.Maui.Controls.DataTemplate __templateSearchEntry_DataTemplate = new global::Microsoft.Maui.Controls.DataTemplate();
            global::Obvetix.Native.Pages.Fragments.Dashboard.RedeemTemplateSelector __redeemTemplateSelector_1_DataTemplateSelector = new global::Obvetix.Native.Pages.Fragments.Dashboard.RedeemTemplateSelector();
            var resources = this;

            __templateLearnCard_DataTemplate.LoadTemplate = new LearnCardTemplateLoader
            {
                root = this,
                parentValues = new object[] { __templateLearnCard_DataTemplate, this },
            }.LoadDataTemplate;
            resources.Add("templateLearnCard", __templateLearnCard_DataTemplate);

            __templateReward_DataTemplate.LoadTemplate = new RewardTemplateLoader
            {
                root = this,
                parentValues = new object[] { __templateReward_DataTemplate, this },
            }.LoadDataTemplate;
            resources.Add("templateReward", __templateReward_DataTemplate);

            __templateDisclaimer_DataTemplate.LoadTemplate = new DisclaimerTemplateLoader
            {
                root = this,
                parentValues = new object[] { __templateDisclaimer_DataTemplate, this },
            }.LoadDataTemplate;
            resources.Add("templateDisclaimer", __templateDisclaimer_DataTemplate);

            __templateSearchItem_DataTemplate.LoadTemplate = new SearchItemTemplateLoader
            {
                root = this,
                parentValues = new object[] { __templateSearchItem_DataTemplate, this },
            }.LoadDataTemplate;
            resources.Add("templateSearchItem", __templateSearchItem_DataTemplate);

            __templateSearchHeader_DataTemplate.LoadTemplate = new SearchHeaderTemplateLoader
            {
                root = this,
                parentValues = new object[] { __templateSearchHeader_DataTemplate, this },
            }.LoadDataTemplate;
            resources.Add("templateSearchHeader", __templateSearchHeader_DataTemplate);

            __templateRewardGoal_DataTemplate.LoadTemplate = new RewardGoalTemplateLoader
            {
                root = this,
                parentValues = new object[] { __templateRewardGoal_DataTemplate, this },
            }.LoadDataTemplate;
            resources.Add("templateRewardGoal", __templateRewardGoal_DataTemplate);

            __templateTitle_DataTemplate.LoadTemplate = new TitleTemplateLoader
            {
                root = this,
                parentValues = new object[] { __templateTitle_DataTemplate, this },
            }.LoadDataTemplate;
            resources.Add("templateTitle", __templateTitle_DataTemplate);

            __templateSearchEntry_DataTemplate.LoadTemplate = new SearchEntryTemplateLoader
            {
                root = this,
                parentValues = new object[] { __templateSearchEntry_DataTemplate, this },
            }.LoadDataTemplate;
            resources.Add("templateSearchEntry", __templateSearchEntry_DataTemplate);

            __redeemTemplateSelector_1_DataTemplateSelector.SearchItemTemplate = __templateSearchItem_DataTemplate;
            __redeemTemplateSelector_1_DataTemplateSelector.CardItemTemplate = __templateReward_DataTemplate;
            __redeemTemplateSelector_1_DataTemplateSelector.DisclaimerItemTemplate = __templateDisclaimer_DataTemplate;
            __redeemTemplateSelector_1_DataTemplateSelector.RewardGoalTemplate = __templateRewardGoal_DataTemplate;
            __redeemTemplateSelector_1_DataTemplateSelector.TitleTemplate = __templateTitle_DataTemplate;
            __redeemTemplateSelector_1_DataTemplateSelector.SearchEntryTemplate = __templateSearchEntry_DataTemplate;
            __redeemTemplateSelector_1_DataTemplateSelector.LearnCardItemTemplate = __templateLearnCard_DataTemplate;
            resources.Add("redeemTemplateSelector", __redeemTemplateSelector_1_DataTemplateSelector);
        }
    }
}
