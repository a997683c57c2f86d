/*
 * Pairs an item path with its imported visibility setting.
 */
using System;

namespace Dashboard
{
    
    public class UIItemVisibilityInfo
    {
        public VisibilitySetting Setting { get; set; } 
        public String UiItemPath { get; set; }
    }
}
