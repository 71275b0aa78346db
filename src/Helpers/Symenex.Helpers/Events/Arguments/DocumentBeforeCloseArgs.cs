/*
 * Event data naming the document that is about to close.
 */
namespace Symenex.Helpers.Events.Arguments
{
    public class DocumentBeforeCloseArgs
    {
        public string DocumentFullPath { get; set; }
    }
}
