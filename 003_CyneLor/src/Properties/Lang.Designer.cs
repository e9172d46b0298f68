namespace CyneLor.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Lang {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Lang() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CyneLor.Properties.Lang", typeof(Lang).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string deleteAllButton {
            get {
                return ResourceManager.GetString("deleteAllButton", resourceCulture);
            }
        }
        
        public static string deleteButton {
            get {
                return ResourceManager.GetString("deleteButton", resourceCulture);
            }
        }
        
        public static string Dialog01 {
            get {
                return ResourceManager.GetString("Dialog01", resourceCulture);
            }
        }
        
        public static string Dialog08 {
            get {
                return ResourceManager.GetString("Dialog08", resourceCulture);
            }
        }
        
        public static string Dialog09 {
            get {
                return ResourceManager.GetString("Dialog09", resourceCulture);
            }
        }
        
        public static string Dialog10 {
            get {
                return ResourceManager.GetString("Dialog10", resourceCulture);
            }
        }
        
        public static string Dialog11 {
            get {
                return ResourceManager.GetString("Dialog11", resourceCulture);
            }
        }
        
        public static string Dialog23 {
            get {
                return ResourceManager.GetString("Dialog23", resourceCulture);
            }
        }
        
        public static string DialogOpen1 {
            get {
                return ResourceManager.GetString("DialogOpen1", resourceCulture);
            }
        }
        
        public static string downButton {
            get {
                return ResourceManager.GetString("downButton", resourceCulture);
            }
        }
        
        public static string extractButton {
            get {
                return ResourceManager.GetString("extractButton", resourceCulture);
            }
        }
        
        public static string extractButton2 {
            get {
                return ResourceManager.GetString("extractButton2", resourceCulture);
            }
        }
        
        public static string extractCustomButton {
            get {
                return ResourceManager.GetString("extractCustomButton", resourceCulture);
            }
        }
        
        public static string InputPasswordDescription1 {
            get {
                return ResourceManager.GetString("InputPasswordDescription1", resourceCulture);
            }
        }
        
        public static string InputPasswordDescription2 {
            get {
                return ResourceManager.GetString("InputPasswordDescription2", resourceCulture);
            }
        }
        
        public static string InputPasswordTitle {
            get {
                return ResourceManager.GetString("InputPasswordTitle", resourceCulture);
            }
        }
        
        public static string InputPasswordWrongPass {
            get {
                return ResourceManager.GetString("InputPasswordWrongPass", resourceCulture);
            }
        }
        
        public static string label1 {
            get {
                return ResourceManager.GetString("label1", resourceCulture);
            }
        }
        
        public static string label1_02 {
            get {
                return ResourceManager.GetString("label1_02", resourceCulture);
            }
        }
        
        public static string lc01 {
            get {
                return ResourceManager.GetString("lc01", resourceCulture);
            }
        }
        
        public static string lc02 {
            get {
                return ResourceManager.GetString("lc02", resourceCulture);
            }
        }
        
        public static string lc03 {
            get {
                return ResourceManager.GetString("lc03", resourceCulture);
            }
        }
        
        public static string lc05_01 {
            get {
                return ResourceManager.GetString("lc05_01", resourceCulture);
            }
        }
        
        public static string lc05_02 {
            get {
                return ResourceManager.GetString("lc05_02", resourceCulture);
            }
        }
        
        public static string lc05_03 {
            get {
                return ResourceManager.GetString("lc05_03", resourceCulture);
            }
        }
        
        public static string lc07 {
            get {
                return ResourceManager.GetString("lc07", resourceCulture);
            }
        }
        
        public static string lc13 {
            get {
                return ResourceManager.GetString("lc13", resourceCulture);
            }
        }
        
        public static string lc21 {
            get {
                return ResourceManager.GetString("lc21", resourceCulture);
            }
        }
        
        public static string lc22 {
            get {
                return ResourceManager.GetString("lc22", resourceCulture);
            }
        }
        
        public static string lc23 {
            get {
                return ResourceManager.GetString("lc23", resourceCulture);
            }
        }
        
        public static string listviewHeader1 {
            get {
                return ResourceManager.GetString("listviewHeader1", resourceCulture);
            }
        }
        
        public static string listviewHeader2 {
            get {
                return ResourceManager.GetString("listviewHeader2", resourceCulture);
            }
        }
        
        public static string listviewHeader3 {
            get {
                return ResourceManager.GetString("listviewHeader3", resourceCulture);
            }
        }
        
        public static string listviewHeader4 {
            get {
                return ResourceManager.GetString("listviewHeader4", resourceCulture);
            }
        }
        
        public static string listviewHeader5 {
            get {
                return ResourceManager.GetString("listviewHeader5", resourceCulture);
            }
        }
        
        public static string msgChangeLanguage {
            get {
                return ResourceManager.GetString("msgChangeLanguage", resourceCulture);
            }
        }
        
        public static string openPDFButton {
            get {
                return ResourceManager.GetString("openPDFButton", resourceCulture);
            }
        }
        
        public static string rotateLeftCheckBox {
            get {
                return ResourceManager.GetString("rotateLeftCheckBox", resourceCulture);
            }
        }
        
        public static string rotateRightCheckBox {
            get {
                return ResourceManager.GetString("rotateRightCheckBox", resourceCulture);
            }
        }
        
        public static string rotateString01 {
            get {
                return ResourceManager.GetString("rotateString01", resourceCulture);
            }
        }
        
        public static string rotateString02 {
            get {
                return ResourceManager.GetString("rotateString02", resourceCulture);
            }
        }
        
        public static string saveForm01 {
            get {
                return ResourceManager.GetString("saveForm01", resourceCulture);
            }
        }
        
        public static string saveForm02 {
            get {
                return ResourceManager.GetString("saveForm02", resourceCulture);
            }
        }
        
        public static string saveForm03 {
            get {
                return ResourceManager.GetString("saveForm03", resourceCulture);
            }
        }
        
        public static string saveForm04 {
            get {
                return ResourceManager.GetString("saveForm04", resourceCulture);
            }
        }
        
        public static string saveForm05 {
            get {
                return ResourceManager.GetString("saveForm05", resourceCulture);
            }
        }
        
        public static string saveForm06 {
            get {
                return ResourceManager.GetString("saveForm06", resourceCulture);
            }
        }
        
        public static string saveForm07 {
            get {
                return ResourceManager.GetString("saveForm07", resourceCulture);
            }
        }
        
        public static string saveForm08 {
            get {
                return ResourceManager.GetString("saveForm08", resourceCulture);
            }
        }
        
        public static string saveForm09 {
            get {
                return ResourceManager.GetString("saveForm09", resourceCulture);
            }
        }
        
        public static string saveForm10 {
            get {
                return ResourceManager.GetString("saveForm10", resourceCulture);
            }
        }
        
        public static string saveForm11 {
            get {
                return ResourceManager.GetString("saveForm11", resourceCulture);
            }
        }
        
        public static string saveForm12 {
            get {
                return ResourceManager.GetString("saveForm12", resourceCulture);
            }
        }
        
        public static string saveForm13 {
            get {
                return ResourceManager.GetString("saveForm13", resourceCulture);
            }
        }
        
        public static string saveForm14 {
            get {
                return ResourceManager.GetString("saveForm14", resourceCulture);
            }
        }
        
        public static string saveForm15 {
            get {
                return ResourceManager.GetString("saveForm15", resourceCulture);
            }
        }
        
        public static string saveForm20 {
            get {
                return ResourceManager.GetString("saveForm20", resourceCulture);
            }
        }
        
        public static string saveForm21 {
            get {
                return ResourceManager.GetString("saveForm21", resourceCulture);
            }
        }
        
        public static string saveForm22 {
            get {
                return ResourceManager.GetString("saveForm22", resourceCulture);
            }
        }
        
        public static string saveForm23 {
            get {
                return ResourceManager.GetString("saveForm23", resourceCulture);
            }
        }
        
        public static string saveForm24 {
            get {
                return ResourceManager.GetString("saveForm24", resourceCulture);
            }
        }
        
        public static string saveForm25 {
            get {
                return ResourceManager.GetString("saveForm25", resourceCulture);
            }
        }
        
        public static string saveForm26 {
            get {
                return ResourceManager.GetString("saveForm26", resourceCulture);
            }
        }
        
        public static string saveForm27 {
            get {
                return ResourceManager.GetString("saveForm27", resourceCulture);
            }
        }
        
        public static string saveForm28 {
            get {
                return ResourceManager.GetString("saveForm28", resourceCulture);
            }
        }
        
        public static string saveForm29 {
            get {
                return ResourceManager.GetString("saveForm29", resourceCulture);
            }
        }
        
        public static string saveForm30 {
            get {
                return ResourceManager.GetString("saveForm30", resourceCulture);
            }
        }
        
        public static string saveForm31 {
            get {
                return ResourceManager.GetString("saveForm31", resourceCulture);
            }
        }
        
        public static string saveForm32 {
            get {
                return ResourceManager.GetString("saveForm32", resourceCulture);
            }
        }
        
        public static string saveForm33 {
            get {
                return ResourceManager.GetString("saveForm33", resourceCulture);
            }
        }
        
        public static string saveForm34 {
            get {
                return ResourceManager.GetString("saveForm34", resourceCulture);
            }
        }
        
        public static string saveForm35 {
            get {
                return ResourceManager.GetString("saveForm35", resourceCulture);
            }
        }
        
        public static string saveForm36 {
            get {
                return ResourceManager.GetString("saveForm36", resourceCulture);
            }
        }
        
        public static string saveForm37 {
            get {
                return ResourceManager.GetString("saveForm37", resourceCulture);
            }
        }
        
        public static string saveForm38 {
            get {
                return ResourceManager.GetString("saveForm38", resourceCulture);
            }
        }
        
        public static string saveForm39 {
            get {
                return ResourceManager.GetString("saveForm39", resourceCulture);
            }
        }
        
        public static string saveForm40 {
            get {
                return ResourceManager.GetString("saveForm40", resourceCulture);
            }
        }
        
        public static string saveForm41 {
            get {
                return ResourceManager.GetString("saveForm41", resourceCulture);
            }
        }
        
        public static string saveForm42 {
            get {
                return ResourceManager.GetString("saveForm42", resourceCulture);
            }
        }
        
        public static string saveForm43 {
            get {
                return ResourceManager.GetString("saveForm43", resourceCulture);
            }
        }
        
        public static string saveForm44 {
            get {
                return ResourceManager.GetString("saveForm44", resourceCulture);
            }
        }
        
        public static string saveForm45 {
            get {
                return ResourceManager.GetString("saveForm45", resourceCulture);
            }
        }
        
        public static string saveForm46 {
            get {
                return ResourceManager.GetString("saveForm46", resourceCulture);
            }
        }
        
        public static string saveForm47 {
            get {
                return ResourceManager.GetString("saveForm47", resourceCulture);
            }
        }
        
        public static string saveForm48 {
            get {
                return ResourceManager.GetString("saveForm48", resourceCulture);
            }
        }
        
        public static string saveForm49 {
            get {
                return ResourceManager.GetString("saveForm49", resourceCulture);
            }
        }
        
        public static string saveForm50 {
            get {
                return ResourceManager.GetString("saveForm50", resourceCulture);
            }
        }
        
        public static string splitAllButton {
            get {
                return ResourceManager.GetString("splitAllButton", resourceCulture);
            }
        }
        
        public static string splitButton {
            get {
                return ResourceManager.GetString("splitButton", resourceCulture);
            }
        }
        
        public static string Title01 {
            get {
                return ResourceManager.GetString("Title01", resourceCulture);
            }
        }
        
        public static string Title02 {
            get {
                return ResourceManager.GetString("Title02", resourceCulture);
            }
        }
        
        public static string Title03 {
            get {
                return ResourceManager.GetString("Title03", resourceCulture);
            }
        }
        
        public static string toolstripbutton1 {
            get {
                return ResourceManager.GetString("toolstripbutton1", resourceCulture);
            }
        }
        
        public static string toolstripbutton10 {
            get {
                return ResourceManager.GetString("toolstripbutton10", resourceCulture);
            }
        }
        
        public static string toolstripbutton11 {
            get {
                return ResourceManager.GetString("toolstripbutton11", resourceCulture);
            }
        }
        
        public static string toolstripbutton2 {
            get {
                return ResourceManager.GetString("toolstripbutton2", resourceCulture);
            }
        }
        
        public static string toolstripbutton3 {
            get {
                return ResourceManager.GetString("toolstripbutton3", resourceCulture);
            }
        }
        
        public static string toolstripbutton4 {
            get {
                return ResourceManager.GetString("toolstripbutton4", resourceCulture);
            }
        }
        
        public static string toolstripbutton5 {
            get {
                return ResourceManager.GetString("toolstripbutton5", resourceCulture);
            }
        }
        
        public static string toolstripbutton6 {
            get {
                return ResourceManager.GetString("toolstripbutton6", resourceCulture);
            }
        }
        
        public static string toolstripbutton7 {
            get {
                return ResourceManager.GetString("toolstripbutton7", resourceCulture);
            }
        }
        
        public static string toolstripbutton8 {
            get {
                return ResourceManager.GetString("toolstripbutton8", resourceCulture);
            }
        }
        
        public static string toolstripbutton9 {
            get {
                return ResourceManager.GetString("toolstripbutton9", resourceCulture);
            }
        }
        
        public static string upButton {
            get {
                return ResourceManager.GetString("upButton", resourceCulture);
            }
        }
    }
}
