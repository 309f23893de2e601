// Stands in for the DevExpress WinForms suite (DevExpress.LookAndFeel, DevExpress.Skins,
// DevExpress.UserSkins), which no registry serves: a plain stand-in written from this project's
// callers. Skins are names only: the chosen name is kept and reported, the look stays native.
namespace DevExpress.LookAndFeel
{
    using System;

    public class UserLookAndFeel
    {
        private static readonly UserLookAndFeel sDefault = new UserLookAndFeel();
        private string mSkinName = DevExpress.Skins.SkinManager.DefaultSkinName;

        public static UserLookAndFeel Default => sDefault;

        /// <summary>The name last set; never null.</summary>
        public string SkinName => mSkinName;

        public event EventHandler StyleChanged;

        public void SetSkinStyle(string skinName)
        {
            var name = string.IsNullOrEmpty(skinName) ? DevExpress.Skins.SkinManager.DefaultSkinName : skinName;
            if (name == mSkinName) return;
            mSkinName = name;
            StyleChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace DevExpress.Skins
{
    using System.Collections.Generic;

    public static class SkinManager
    {
        internal const string DefaultSkinName = "DevExpress Style";

        private static readonly List<string> sStandardSkins = new List<string>
        {
            "DevExpress Style", "DevExpress Dark Style", "Office 2010 Blue", "Office 2010 Black",
            "Office 2010 Silver"
        };

        private static readonly List<string> sBonusSkins = new List<string>();

        /// <summary>Form borders stay native, so there is nothing to enable.</summary>
        public static void EnableFormSkins() { }

        /// <summary>Vista is never the system here, so this is EnableFormSkins.</summary>
        public static void EnableFormSkinsIfNotVista() => EnableFormSkins();

        public static IList<string> StandardSkinNames => sStandardSkins;

        /// <summary>Names added by BonusSkins.Register; empty before it.</summary>
        public static IList<string> BonusSkinNames => sBonusSkins;

        internal static void RegisterBonusSkins(IEnumerable<string> names)
        {
            foreach (var name in names)
                if (!sBonusSkins.Contains(name)) sBonusSkins.Add(name);
        }
    }
}

namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        public static void Register()
        {
            DevExpress.Skins.SkinManager.RegisterBonusSkins(new[]
            {
                "Coffee", "Springtime", "High Contrast", "Metropolis", "Metropolis Dark",
                "Office 2016 Colorful", "Office 2016 Dark"
            });
        }
    }
}
