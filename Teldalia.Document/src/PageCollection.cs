/*
 * Holds an ordered list of pages and lets callers reach a page by position or by key.
 * CollectionBase routes every insert, replace and remove through the OnInsert, OnSet and OnRemove
 * hooks below. Those hooks reject duplicate keys and the removal of read-only pages, and the
 * reordering methods pass through the same hooks.
 */
namespace Teldalia.Document
    {
        using System;
        using System.Collections;
        
        
        public class PageCollection : System.Collections.CollectionBase
        {
            
            public PageCollection()
            {
            }
            
            public Page this[int index]
            {
                get
                {
                    return (Page)List[index];
                }
                set
                {
                    List[index] = value;
                }
            }
            
            /// <summary>
            /// Looks the key up with IndexOf. An unknown key gives index -1, which makes the list
            /// indexer throw ArgumentOutOfRangeException on both get and set.
            /// </summary>
            public Page this[string Key]
            {
                get
                {
                    return (Page)List[IndexOf(Key)];
                }
                set
                {
                    List[IndexOf(Key)] = value;
                }
            }
            
            public int Add(Page page)
            {
                return List.Add(page);
            }
            
            public void Insert(int index, Page page)
            {
                List.Insert(index, page);
            }
            
            public void Remove(Page page)
            {
                List.Remove(page);
            }
            
            public bool Contains(Page page)
            {
                return List.Contains(page);
            }
            
            public int IndexOf(Page page)
            {
                return List.IndexOf(page);
            }
            
            public int IndexOf(string Key)
            {
                return IndexOf(Key, 0);
            }
            
            /// <summary>
            /// Linear, case-sensitive scan from StartIndex for the first page whose Key equals Key;
            /// -1 when none matches.
            /// </summary>
            public int IndexOf(string Key, int StartIndex)
            {
                for (int i = StartIndex; i < List.Count; i++)
                {
                    if (Key == ((Page)List[i]).Key)
                    {
                        return i;
                    }
                }
                return -1;
            }
            
            public void CopyTo(Page[] array, int index)
            {
                List.CopyTo(array, index);
            }
            
            /// <summary>
            /// Moves the page to the last index; here index 0 is the front. RemoveAt passes through
            /// OnRemove, so a read-only page makes this throw. The re-add passes the key check
            /// because the page was removed first.
            /// </summary>
            public void SendToBack(Page page)
            {
                int i = List.IndexOf(page);
                if (i < 0 || i == List.Count - 1)
                {
                    return;
                }
                List.RemoveAt(i);
                List.Add(page);
            }
            
            /// <summary>
            /// Moves the page to index 0 and leaves absent or already-first pages alone; the same
            /// OnRemove check applies.
            /// </summary>
            public void BringToFront(Page page)
            {
                int i = List.IndexOf(page);
                if (i < 1)
                {
                    return;
                }
                List.RemoveAt(i);
                List.Insert(0, page);
            }
            
            /// <summary>
            /// Blocks removal of read-only pages through Remove or RemoveAt.
            /// </summary>
            protected override void OnRemove(int index, object value)
            {
                if (((Page)value).IsReadOnly)
                {
                    throw new Exception("IsReadOnly");
                }
                base.OnRemove(index, value);
            }
            
            /// <summary>
            /// Rejects a page whose key is already present, including the same page added twice.
            /// </summary>
            protected override void OnInsert(int index, object value)
            {
                if (IndexOf(((Page)value).Key) == -1)
                {
                    base.OnInsert(index, value);
                }
                else
                {
                    throw new Exception("DuplicateNameException: " + ((Page)value).Key);
                }
            }
            
            /// <summary>
            /// A replacement that keeps the old key is always allowed; otherwise its key must not
            /// be found elsewhere. With pages A and B, putting a page keyed B at index 0 finds B at
            /// 1 and throws.
            /// </summary>
            protected override void OnSet(int index, object oldValue, object newValue)
            {
                string _Key = ((Page)newValue).Key;
                int find = ((Page)oldValue).Key == _Key ? index : IndexOf(_Key);
                if (find == -1 || find == index)
                {
                    base.OnSet(index, oldValue, newValue);
                }
                else
                {
                    throw new Exception("DuplicateNameException: " + _Key);
                }
            }
            
            /// <summary>
            /// Returns the default from Object, which is the type name.
            /// </summary>
            public override string ToString()
            {
                return base.ToString();
            }
        }
    }
