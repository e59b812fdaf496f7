/*
 * View model for a modal rating dialog. It sets the dialog title and supplies the score-to-label
 * map for a selector. It also holds the free-text Comment and the chosen Score. Each property
 * setter first stores the value through the base class and then checks that property's rule under
 * its own name, so the check runs on a value already stored.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Controls;

namespace RenneZa.Admin.Fragments.RA
{
    public class CommentAssistanceFragmentVM : ModalViewModel
    {
        public CommentAssistanceFragmentVM()
        {
            this.Title = "协助评价";
            // Keys are the stored scores (the number the save parses, higher is better) and values
            // are the labels shown to the user.
            this.ScoreMap = new Dictionary<string, string>
            {
                { "5" , "好"},
                { "4", "中等"},
                { "3", "差"},
                { "2", "很差"},
                { "1", "非常差"}
            };
        }

        [Validate]
        public string Comment
        {
            get { return GetString("Comment"); }
            set
            {
                SetValue(value, "Comment");
                // Null or empty passes, so a comment is optional; otherwise 200 characters pass
                // and 201 fail.
                Validate(() => { return string.IsNullOrEmpty(value) || value.Length <= 200; }, "Score超出长度范围", nameof(Comment));
            }
        }

        /// <summary>
        /// 评分字典
        /// </summary>
        public Dictionary<string, string> ScoreMap
        {
            get { return (Dictionary<string, string>)GetValue("ScoreMap"); }
            set { SetValue(value, "ScoreMap"); }
        }

        /// <summary>
        /// 评分
        /// </summary>
        [Validate]
        public string Score
        {
            get { return GetString("Score"); }
            set
            {
                SetValue(value, "Score");
                // Only an empty or null value fails; any other string passes, even one that is not
                // a key of ScoreMap.
                Validate(() => { return !string.IsNullOrEmpty(value); }, "Score不能为空", nameof(Score));
            }
        }
    }
}
