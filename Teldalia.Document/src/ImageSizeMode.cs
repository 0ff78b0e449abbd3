/*
 * Picture fitting modes that Page.Draw reads from an Image element's numeric Format.
 */
namespace Teldalia.Document
    {
        
        public enum ImageSizeMode
        {
            
            Normal,
            
            StretchImage,
            
            AutoSize,
            
            CenterImage,
        }
    }
