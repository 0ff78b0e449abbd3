/*
 * Hit results of Page.Touch: the first nine values follow the order of an element's Corners. Inner
 * means the point is inside its Frame or Rectangle, and Outer means nothing was hit.
 */
namespace Teldalia.Document
    {
        
        public enum CursorPosition
        {
            
            TopLeft,
            
            TopRight,
            
            TopCenter,
            
            BottomLeft,
            
            BottomRight,
            
            BottomCenter,
            
            MiddleLeft,
            
            MiddleRigh,
            
            MiddleCenter,
            
            Inner,
            
            Outer,
        }
    }
