/*
 * Lists five alert values: BOF, EOF, Head, End and Null.
 */
namespace Teldalia.Document
    {
        
        public enum AlertType
        {
            
            BOF,
            
            EOF,
            
            Head,
            
            End,
            
            Null,
        }
    }
