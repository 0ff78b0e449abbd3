/*
 * Bit flags kept per page; Marked backs the Page.Marked property.
 */
namespace Teldalia.Document
    {
        
        [System.Flags()]
        public enum PageFlag
        {
            
            None = 0,
            
            Marked = 1,
        }
    }
