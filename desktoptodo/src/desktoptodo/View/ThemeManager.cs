/*
 * Fills a theme menu with the DevExpress skin list and loads or saves the chosen skin through
 * ConfigManager. initThemeMenu is static and stands on its own, renaming two style captions and
 * dropping some bonus skins. Load applies the stored skin name and Save records the current one,
 * so Save has to run after a skin change for a later Load to restore it.
 */
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace desktoptodo.View
{
    public class ThemeManager
    {
        //member variables
        private ConfigManager mConfigurations;
        
        //constructors
        public ThemeManager()
        {
            mConfigurations = new ConfigManager();
        }

        //static method
        public static void initThemeMenu(BarSubItem themeMenu)
        {
            SkinHelper.InitSkinPopupMenu(themeMenu);

            foreach (BarItemLink item in themeMenu.ItemLinks)
            {
                if (item.Caption.Contains("DevExpress Dark Style"))
                    item.Item.Caption = "Dark Style"; 
                else if (item.Caption.Contains("DevExpress Style"))
                    item.Item.Caption = "Default Style";                
            }

            BarSubItem bonuses = null;
            // Links are collected first and removed after the loop, since removing them while
            // enumerating would change the collection being walked.
            List<BarItemLink> markedForDeletion = new List<BarItemLink>();
            foreach (BarItemLink items in themeMenu.ItemLinks)
            {
                if (items.Caption.Contains("Bonus Skins"))
                {
                    bonuses = items.Item as BarSubItem;
                    foreach (BarItemLink item in bonuses.ItemLinks)
                        if (item.Caption.Contains("Metropolis") || item.Caption.Contains("Office 2016"))
                            markedForDeletion.Add(item);
                }
            }
            // If no Bonus Skins submenu was found the list is empty, so the null bonuses is never
            // used.
            markedForDeletion.ForEach(x => bonuses.RemoveLink(x));
        }

        //public methods
        public void Load()
        {
           UserLookAndFeel.Default.SetSkinStyle(mConfigurations.SkinName);
        }

        public void Save()
        {
            mConfigurations.SkinName = UserLookAndFeel.Default.SkinName;
        }
    }
}
