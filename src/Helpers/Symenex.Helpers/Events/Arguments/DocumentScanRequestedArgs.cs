/*
 * Scan-request event data: the document path and the requesting user.
 */
namespace Symenex.Helpers.Events.Arguments
{
    public class DocumentScanRequestedArgs
    {
        public string DocumentFullPath { get; set; }
        public string UserName { get; set; }
    }
}
