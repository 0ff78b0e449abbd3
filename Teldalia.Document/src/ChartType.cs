/*
 * Lists four chart kinds: None, FileName, Binary and Image.
 */
namespace Teldalia.Document
    {
        
        public enum ChartType
        {
            
            None,
            
            FileName,
            
            Binary,
            
            Image,
        }
    }
