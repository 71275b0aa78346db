/*
 * Click event data: the document, the feature's id and caption, and the user.
 */
namespace Symenex.Helpers.Events.Arguments
{
    public class FeatureClickCounterArgs
    {
        public string DocumentFullPath { get; set; }
        public string FeatureId { get; set; }
        public string FeatureCaption { get; set; }
        public string UserName { get; set; }
    }
}
