/*
 * Fills four caller-supplied strings with the title, explanation and button labels for a dialog
 * that asks for storage permission so downloaded game data can load. English text is written
 * first; then the device language from DPBaseLanguageChecker picks a translation that overwrites
 * all four values. The ref parameters return several strings without a result type, and the class
 * keeps no state, so any instance gives the same result for the same language.
 */
using DRATEREX.Base.Language;
using DRATEREX.Base.Language.Services;

namespace DRATEREX.Starter2.AndroidNative
{
    public class DPAndroidNativePopUpLocalisation
    {
        /// <summary>
        /// The incoming values of the ref arguments are never read and every call overwrites them,
        /// so callers can pass empty strings.
        /// </summary>
        public void GetPopUpLocalisation(ref string heading, ref string mainText, ref string ok, ref string cancel)
        {
            // The English defaults are set before the lookup, so a language without a case below,
            // such as English itself, keeps this text.
            heading = "Why we need this permission";
            mainText = "This app needs this permission to access your device's storage so it can load downloaded game data, which may be required for this game to run properly.";
            ok = "OK";
            cancel = "Cancel";
            
            // The message is logged before the lookup, so the log shows the attempt even if the
            // language check throws.
            DPLogger.Log("trying to get the device language");
            
            // Nothing is cached here; every call asks DPBaseLanguageChecker for the language
            // again.
            DPBaseLanguage lang = DPBaseLanguageChecker.GetLanguage();

            // There is no default branch, and each of the fifteen cases assigns all four strings,
            // so the result is never a mix of two languages.
            switch (lang)
            {
                // Simplified and Traditional Chinese are separate enum values, and each has its
                // own script and its own labels.
                case DPBaseLanguage.ChineseSimplified:
                    heading = "我们为什么需要该权限？";
                    mainText = "此应用需要访问该权限才能从设备的存储中加载已下载的游戏数据。如果不允访问许该权限，则此应用可能无法运行。";
                    ok = "决定";
                    cancel = "取消";
                    break;
                // In this case the confirm label stays as the Latin "OK", unlike in the Simplified
                // Chinese case.
                case DPBaseLanguage.ChineseTraditional:
                    heading = "我們需要這個權限的原因";
                    mainText = "應用程式需要此權限，才能運行您的儲存空間中已下載的遊戲資料。如果不允許權限，此應用程式可能無法正常運作。";
                    ok = "OK";
                    cancel = "取消";
                    break;
                case DPBaseLanguage.Danish:
                    heading = "Hvorfor har vi brug for denne tilladelse";
                    mainText = "Denne app har brug for denne tilladelse, så den kan indlæse downloadede spildata fra enhedens opbevaring. Hvis denne tilladelse ikke gives, vil appen muligvis ikke fungere.";
                    // Most cases keep "OK" as the confirm label; only Simplified Chinese,
                    // Indonesian, Korean and Turkish translate it.
                    ok = "OK";
                    cancel = "Annuller";
                    break;
                case DPBaseLanguage.Dutch:
                    heading = "brug for denne tilladelse";
                    mainText = "Deze app heeft toestemming nodig om game gegevens van de opslag van je apparaat te downloaden. Als deze toestemming niet gegeven wordt, kan het zijn dat de app niet werkt.";
                    ok = "OK";
                    cancel = "Annuleren";
                    break;
                case DPBaseLanguage.French:
                    heading = "Pourquoi nous avons besoin de cette permission ";
                    mainText = "Cette appli requiert cette autorisation pour charger les données du jeu téléchargé depuis l'espace de stockage de votre appareil. Sans cette autorisation, il se peut que cette appli ne puisse pas fonctionner. ";
                    ok = "OK";
                    cancel = "Annuler";
                    break;
                case DPBaseLanguage.German:
                    heading = "Warum wir diese Berechtigung brauchen";
                    mainText = "Diese App benötigt deine Erlaubnis, um heruntergeladene Spieledaten aus deinem Gerätespeicher zu laden. Wird diese Erlaubnis nicht erteilt, funktioniert die App womöglich nicht.";
                    ok = "OK";
                    cancel = "Abbrechen";
                    break;
                case DPBaseLanguage.Indonesian:
                    heading = "Alasan kami perlu izin ini";
                    mainText = "Aplikasi memerlukan izin ini agar bisa memuat data game yang diunduh dari penyimpanan peranti kamu. Jika izin ini tidak diberikan, aplikasi mungkin tidak akan berfungsi.";
                    ok = "Oke";
                    cancel = "Batal";
                    break;
                case DPBaseLanguage.Italian:
                    heading = "Perché abbiamo bisogno di questo permesso";
                    mainText = "L'app richiede questa autorizzazione per poter caricare i dati dei giochi scaricati dalla memoria del dispositivo. Senza tale autorizzazione, l'app potrebbe non funzionare correttamente.";
                    ok = "OK";
                    cancel = "Annulla";
                    break;
                case DPBaseLanguage.Japanese:
                    heading = "この権限が必要な理由";
                    mainText = "お手持ちのデバイスのストレージからゲームデータをダウンロードするために、アプリにこちらを許可していただく必要があります。許可が与えられない場合には、アプリが機能しないことがあります。";
                    ok = "OK";
                    cancel = "キャンセル";
                    break;
                // Korean replaces both button labels: ok becomes "확인" and cancel becomes "취소".
                case DPBaseLanguage.Korean:
                    heading = "이 권한이 필요한 이유";
                    mainText = "이 앱은 기기의 저장 공간에서 게임 데이터를 다운 받기 위해 이 권한이 필요합니다. 이 권한이 주어지지 않으면 앱이 작동하지 못할 수도 있습니다.";
                    ok = "확인";
                    cancel = "취소";
                    break;
                case DPBaseLanguage.Portuguese:
                    heading = "Para que precisamos desta permissão";
                    mainText = "Este app precisa de permissão para carregar dados do jogo baixados para o disco de armazenamento do seu dispositivo. Se a permissão não for concedida, o app pode não funcionar.";
                    ok = "OK";
                    cancel = "Cancelar";
                    break;
                case DPBaseLanguage.Russian:
                    heading = "Зачем нам нужны эти права доступа";
                    mainText = "Это разрешение требуется приложению для загрузки скачанных игровых данных из памяти устройства. Если это разрешение не предоставить, приложение может не работать.";
                    ok = "OK";
                    cancel = "Отмена";
                    break;
                // Spanish and Portuguese share the label "Cancelar", but each case assigns it on
                // its own, so changing one leaves the other as it is.
                case DPBaseLanguage.Spanish:
                    heading = "Por qué necesitamos este permiso";
                    mainText = "Esta aplicación necesita este permiso para poder cargar datos del juego descargados desde el almacenamiento de tu dispositivo. Si no se concede este permiso, es posible que esta aplicación no funcione.";
                    ok = "OK";
                    cancel = "Cancelar";
                    break;
                case DPBaseLanguage.Swedish:
                    heading = "Därför behöver vi denna behörighet";
                    mainText = "Denna app behöver åtkomstbehörighet så att den kan ladda ner speldata från din enhets lagringsutrymme. Om denna behörighet inte ges kommer appen kanske inte att fungera.";
                    ok = "OK";
                    cancel = "Avbryt";
                    break;
                // Turkish is the last language handled; any enum value not listed keeps the
                // English defaults.
                case DPBaseLanguage.Turkish:
                    heading = "Bu izne ihtiyaç duymamızın sebebi";
                    mainText = "Bu uygulamanın cihazının belleğinden indirilen oyun verilerini yükleyebilmesi için izne ihtiyacı var. Bu izin verilmezse, uygulama çalışamayabilir.";
                    ok = "Tamam";
                    cancel = "İptal";
                    break;
            }
        }
    }
}
