/*
 * Bit flags for state; Page uses IsEnabled, IsReadOnly and IsVisible, each a distinct power of two
 * combined with OR.
 */
namespace Teldalia.Document
    {
        
        [System.Flags()]
        public enum StatusFlag
        {
            
            Default = 0,
            
            IsEnabled = 1,
            
            IsReadOnly = 2,
            
            IsVisible = 4,
            
            IsVertical = 8,
            
            IsSelected = 16,
            
            IsLocked = 32,
        }
    }
