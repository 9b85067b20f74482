/*
 * Holds the consent panel texts in five languages, keyed by the codes "EN", "DE", "FR", "IT" and
 * "ES". The static constructor builds the table once, before the first access to Localization.
 * Each GDPRLanguage is built from four strings, in the order title, body text, link text and
 * confirmation prompt.
 */
using System.Collections.Generic;

public class GDPRLocalization
{
	/// <summary>
	/// Public, static and writable, so any code can replace or change the table; a lookup with a
	/// code not added below throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<string, GDPRLanguage> Localization;

	static GDPRLocalization()
	{
		Dictionary<string, GDPRLanguage> dictionary = new Dictionary<string, GDPRLanguage>();
		// Dictionary.Add throws on a repeated key, so each language code can be added only once.
		// Every body text asks the reader to confirm being 16 or older. GDPRManager uses the "EN"
		// entry as its fallback when no other language matches.
		dictionary.Add("EN", new GDPRLanguage("Important Policy Updates", "We have updated our privacy policy and terms of service to be in compliance with EU’s General Data Protection Regulation (GDPR). By continuing, you accept the Terms of Service below and attest to being 16 years of age or older.", "Privacy Policy and terms", "By clicking OK, you confirm that you acknowledge and accept this policy."));
		dictionary.Add("DE", new GDPRLanguage("Wichtige Aktualisierungen der Richtlinien", "Wir haben unsere Datenschutzrichtlinien und Nutzungsbedingungen aktualisiert, damit sie der EU-Datenschutz-Grundverordnung (DSGVO) entsprechen. Wenn du weitermachst, akzeptierst du die nachstehenden Nutzungsbedingungen und bestätigst, mindestens 16 Jahre alt zu sein.", "Datenschutzrichtlinien und Geschäftsbedingungen", "Durch das Anklicken von OK bestätigen Sie, dass Sie diese Richtlinien anerkennen und akzeptieren."));
		dictionary.Add("FR", new GDPRLanguage("Importante mise à jour de la politique de confidentialité", "Nous avons mis à jour notre politique de confidentialité et nos conditions de service pour être en conformité avec le règlement général sur la protection des données de l'UE (GDPR). En continuant, vous acceptez les conditions d'utilisation ci-dessous et attestez être âgé de 16 ans ou plus.", "Politique de confidentialité et conditions", "En cliquant OK, vous reconnaissez avoir pris connaissance et accepter sans réserve cette politique de confidentialité"));
		dictionary.Add("IT", new GDPRLanguage("Aggiornamenti importanti della Policy", "Abbiamo aggiornato la nostra policy sulla privacy e le nostre condizioni, in conformità con il Regolamento generale sulla protezione dei dati (GDPR). Continuando accetti i Termini del servizio qui di seguito e confermi di avere almeno 16 anni.", "Informativa sulla privacy e termini", "Cliccando su OK, confermi di aver preso visione e accettato la nostra policy."));
		dictionary.Add("ES", new GDPRLanguage("Importantes actualizaciones de nuestra política", "Hemos actualizado nuestra política y nuestras condiciones de servicio, para asegurar el cumplimiento de las leyes de protección de datos (RGPD). Si continuas, aceptas los siguientes Términos de Servicio y aseguras tener más de 16 años.", "Política de privacidad y condiciones de servicio", "Al hacer clic en OK aceptas las condiciones."));
		Localization = dictionary;
	}
}
