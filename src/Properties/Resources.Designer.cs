namespace Pelmeto.Properties {
    /// <summary>
    ///   Klasa zasobu wymagającego ścisłego typowania do wyszukiwania tekstów wyświetlanych itd.
    /// </summary>
    // Ta klasa została wygenerowana automatycznie za pomocą narzędzia takiego jak generator klas StronglyTypedResourceBuilder
    // za pośrednictwem narzędzia takiego jak ResGen czy Visual Studio.
    // Aby dodać lub usunąć składową należy edytować plik ResX, a następnie ponownie uruchomić narzędzia ResGen
    // z opcją /str lub ponownie utworzyć projekt programu Visual Studio.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie klasy ResourceManager używane przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Pelmeto.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Przesłania bieżącą właściwość CurrentUICulture bieżącego wątku dla wszystkich
        ///   przypadków przeszukiwania zasobów, które używają tej ściśle wpisanej klasy zasobów.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }


  internal static System.Drawing.Bitmap copyItem1 {
            get {
                object obj = ResourceManager.GetObject("copyItem1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap copyItem1Large {
            get {
                object obj = ResourceManager.GetObject("copyItem1Large", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon dodaj {
            get {
                object obj = ResourceManager.GetObject("dodaj", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap dostarczone_dok_16 {
            get {
                object obj = ResourceManager.GetObject("dostarczone_dok_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap dostarczone_dok_32 {
            get {
                object obj = ResourceManager.GetObject("dostarczone_dok_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap dostarczone_dok_48 {
            get {
                object obj = ResourceManager.GetObject("dostarczone_dok_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon edytuj {
            get {
                object obj = ResourceManager.GetObject("edytuj", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap ewidencja_cz_ksiegowych_16 {
            get {
                object obj = ResourceManager.GetObject("ewidencja_cz_ksiegowych_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ewidencja_cz_ksiegowych_32 {
            get {
                object obj = ResourceManager.GetObject("ewidencja_cz_ksiegowych_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ewidencja_cz_ksiegowych_48 {
            get {
                object obj = ResourceManager.GetObject("ewidencja_cz_ksiegowych_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap fileSaveAsItem1 {
            get {
                object obj = ResourceManager.GetObject("fileSaveAsItem1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap fileSaveAsItem1Large {
            get {
                object obj = ResourceManager.GetObject("fileSaveAsItem1Large", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap licencja_wczytaj_16 {
            get {
                object obj = ResourceManager.GetObject("licencja_wczytaj_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap licencja_wczytaj_32 {
            get {
                object obj = ResourceManager.GetObject("licencja_wczytaj_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap licencja_wczytaj_64 {
            get {
                object obj = ResourceManager.GetObject("licencja_wczytaj_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap o_programie_16 {
            get {
                object obj = ResourceManager.GetObject("o_programie_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap o_programie_32 {
            get {
                object obj = ResourceManager.GetObject("o_programie_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap o_programie_64 {
            get {
                object obj = ResourceManager.GetObject("o_programie_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap opcje_16 {
            get {
                object obj = ResourceManager.GetObject("opcje_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap opcje_32 {
            get {
                object obj = ResourceManager.GetObject("opcje_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap opcje_64 {
            get {
                object obj = ResourceManager.GetObject("opcje_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon operacje_zbiorcze {
            get {
                object obj = ResourceManager.GetObject("operacje_zbiorcze", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap operacje_zbiorcze_16 {
            get {
                object obj = ResourceManager.GetObject("operacje_zbiorcze_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap operacje_zbiorcze_32 {
            get {
                object obj = ResourceManager.GetObject("operacje_zbiorcze_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static byte[] Pom_ctb {
            get {
                object obj = ResourceManager.GetObject("Pom_ctb", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static System.Drawing.Bitmap pomoc_16 {
            get {
                object obj = ResourceManager.GetObject("pomoc_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap pomoc_32 {
            get {
                object obj = ResourceManager.GetObject("pomoc_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap pomoc_64 {
            get {
                object obj = ResourceManager.GetObject("pomoc_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon powiel {
            get {
                object obj = ResourceManager.GetObject("powiel", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap printItem1 {
            get {
                object obj = ResourceManager.GetObject("printItem1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap printItem11 {
            get {
                object obj = ResourceManager.GetObject("printItem11", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap printItem1Large {
            get {
                object obj = ResourceManager.GetObject("printItem1Large", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap printPreviewItem1 {
            get {
                object obj = ResourceManager.GetObject("printPreviewItem1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap printPreviewItem1Large {
            get {
                object obj = ResourceManager.GetObject("printPreviewItem1Large", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap quickPrintItem {
            get {
                object obj = ResourceManager.GetObject("quickPrintItem", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap quickPrintItem1Large {
            get {
                object obj = ResourceManager.GetObject("quickPrintItem1Large", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap slownik_karty_info_16 {
            get {
                object obj = ResourceManager.GetObject("slownik_karty_info_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap slownik_karty_info_32 {
            get {
                object obj = ResourceManager.GetObject("slownik_karty_info_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap slownik_karty_info_48 {
            get {
                object obj = ResourceManager.GetObject("slownik_karty_info_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ustawienia_16 {
            get {
                object obj = ResourceManager.GetObject("ustawienia_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ustawienia_32 {
            get {
                object obj = ResourceManager.GetObject("ustawienia_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ustawienia_64 {
            get {
                object obj = ResourceManager.GetObject("ustawienia_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon usun {
            get {
                object obj = ResourceManager.GetObject("usun", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon wiad_wyslane {
            get {
                object obj = ResourceManager.GetObject("wiad_wyslane", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Icon wiad_wyslane_szary {
            get {
                object obj = ResourceManager.GetObject("wiad_wyslane_szary", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap wiadomosci_SMS_szablon_16 {
            get {
                object obj = ResourceManager.GetObject("wiadomosci_SMS_szablon_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap wiadomosci_SMS_szablon_32 {
            get {
                object obj = ResourceManager.GetObject("wiadomosci_SMS_szablon_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap wiadomosci_SMS_szablon_48 {
            get {
                object obj = ResourceManager.GetObject("wiadomosci_SMS_szablon_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap wiadomosci_SMS_szablon_64 {
            get {
                object obj = ResourceManager.GetObject("wiadomosci_SMS_szablon_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ZdalnaPomoc16 {
            get {
                object obj = ResourceManager.GetObject("ZdalnaPomoc16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ZdalnaPomoc32 {
            get {
                object obj = ResourceManager.GetObject("ZdalnaPomoc32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ZdalnaPomoc48 {
            get {
                object obj = ResourceManager.GetObject("ZdalnaPomoc48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }


  internal static string Zzzqa_Inv_Szablony_1_11 {
            get {
                return ResourceManager.GetString("Zzzqa_Inv_Szablony_1_11", resourceCulture);
            }
        }
    }
}
