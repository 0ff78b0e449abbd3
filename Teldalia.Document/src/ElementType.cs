/*
 * Kinds of page element: Page.Draw gathers the Phone, URL, EMail, HyperLink and COWI texts and
 * draws Image ones as pictures, and Page looks up the first Head, End and Wave by index.
 */
namespace Teldalia.Document
    {
        
        public enum ElementType
        {
            
            Unknow,
            
            Text,
            
            Image,
            
            URL,
            
            EMail,
            
            Phone,
            
            Fax,
            
            Date,
            
            HyperLink,
            
            End,
            
            Head,
            
            COWI,
            
            Wave,
        }
    }
