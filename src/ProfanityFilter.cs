/*
 * Answers whether a string contains, anywhere inside it, any entry of a fixed word list.
 * containsBadWord builds the list afresh through profanityList on every call, lowercases the
 * input, and scans the entries in order until the first substring hit, logging one message when it
 * finds one. profanityArray holds a separate array literal of entries, so changing the words that
 * containsBadWord matches means editing profanityList. Matching is a plain substring search, with
 * no word boundaries and no handling of spaces or symbols placed between letters.
 */
using UnityEngine;
using System.Collections.Generic;


public class ProfanityFilter : MonoBehaviour 
{
    /// <summary>
    /// A match on any listed entry as a substring counts, so a longer word that contains an entry
    /// also matches. The input is lowercased first, so any case matches these lowercase entries. A
    /// null checkStr throws.
    /// </summary>
    public bool containsBadWord(string checkStr)
    {
        // This stays false unless the loop finds a hit, so an empty input, which contains none of
        // the non-empty entries, returns false.
        bool bContainsBadWord = false;
        // A new list of 272 entries is built on every call, so a caller checking many strings pays
        // for that allocation each time.
        List<string> ls_profanity = profanityList();
        // Invariant lowercasing gives the same result whatever the device's culture settings are.
        // Because every entry is lowercase, "GrassHopper" becomes "grasshopper" and matches the
        // entry "ass".
        string lowerCheckStr = checkStr.ToLowerInvariant();

        foreach (string word in ls_profanity)
        {
            // string.Contains(string) compares ordinally, so after lowercasing, a hit needs the
            // exact characters of the entry, including any space or symbol inside it.
            if (lowerCheckStr.Contains(word))
            {
                bContainsBadWord = true;
                // Concatenating the bool writes "Bad word present! True"; nothing is logged when
                // no entry matches.
                Debug.Log("Bad word present! " + bContainsBadWord);
                // Only a yes or no answer is returned, so stopping at the first hit loses nothing,
                // and the order of entries never changes the result.
                break;
            }
        }


        return bContainsBadWord;
    }

    void Update()
    {
    }


    /// <summary>
    /// Builds a new array from the literal on each call, so a caller may change the returned array
    /// without affecting later calls. containsBadWord reads profanityList, not this array, so an
    /// entry added only here does not change its answers.
    /// </summary>
    string[] profanityArray()
    {
        string[] profanity_List = { "2g1c", "2girls1cup", "anal", "annal", "anilingus", "anus", "apeshit", "arsehole", "ass", "asshole", "assmunch", "autoerotic", "babeland", "babybatter", "ballgag", "balllicking", "ballsack", "ballsucking", "bangbros", "bareback", "barenaked", "bastard", "bastardo", "bastinado", "bbw", "bdsm", "beaner", "beaners", "beaver cleaver", "beaverlips", "bestiality", "bigblack", "bigbreasts", "bigknockers", "bigtits", "bimbos", "birdlock", "bitch", "bitches", "blackcock", "blondeaction", "blondeonblonde action", "blowjob", "blowjob", "bluewaffle", "blumpkin", "bollocks", "bondage", "boner", "boob", "boobs", "bootycall", "brunetteaction", "bukkake", "bulldyke", "bullet vibe", "bullshit", "bunghole", "butt", "buttcheeks", "butthole", "cameltoe", "camgirl", "camslut", "camwhore", "circlejerk", "clit", "clitoris", "clusterfuck", "cock", "cocks", "cornhole", "creampie", "cum", "cumming", "cunnilingus", "cunt", "daterape", "deepthroat", "dick", "dildo", "doggiestyle", "doggystyle", "dogstyle", "dogestyle", "dawgiestyle", "dolcett", "dong", "doublepenetration", "dpaction", "dryhump", "ecchi", "ejaculation", "erotic", "erotism", "faggot", "fecal", "felch", "fellatio", "feltch", "femalesquirting", "femdom", "figging", "fingerbang", "fingering", "fisting", "foot fetish", "footjob", "frotting", "fuck", "fuk", "fukk", "fucck", "fcuk", "fuuck", "fcukk", "fuckin", "fucking", "fucktards", "futanari", "gangbang", "gaysex", "gay", "genitals", "genital", "giantcock", "girlon", "gokkun", "goldenshower", "goodpoop", "goregasm", "grope", "groupsex", "guro", "handjob", "homo", "hardcore", "hentai", "hooker", "incest", "intercourse", "jackoff", "jailbait", "jerk off", "jizz", "kike", "kinbaku", "kinkster", "kinky", "knobbing", "lemonparty", "lolita", "lovemaking", "malesquirting", "masturbate", "milf", "missionaryposition", "motherfucker", "muffdiver", "muffdiving", "nambla", "nawashi", "negro", "neonazi", "nigga", "nigger", "nig nog", "nimphomania", "nipple", "nipples", "nude", "nudity", "nympho", "nymphomania", "octopussy", "omorashi", "onecuptwogirls", "oneguyonejar", "orgasm", "orgy", "paedophile", "pedophile", "paki", "pedobear", "pegging", "penis", "phonesex", "pissing", "pisspig", "ponyplay", "punany", "poopchute", "porn", "porno", "pornography", "pubes", "pussy", "queaf", "queef", "quim", "raghead", "rape", "raping", "rapist", "rectum", "reversecowgirl", "rimjob", "rimming", "rosy palm", "sadism", "santorum", "scat", "schlong", "scissoring", "semen", "sex", "sexo", "sexy", "shavedpussy", "shemale", "shibari", "shit", "shitblimp", "shitty", "shota", "shrimping", "skeet", "slanteye", "slut", "s&m", "smut", "sodomize", "sodomy", "spic", "splooge", "spooge", "spunk", "strapon", "stripclub", "styledoggy", "suck", "sucks", "suicidegirls", "swastika", "tastemy", "teabagging", "threesome", "throating", "tiedup", "tits", "titties", "titty", "tongueina", "topless", "tosser", "tranny", "tribadism", "tushy", "twat", "twinkie", "twogirlsonecup", "urethra", "urophilia", "vagina", "vibrator", "vulva", "wank", "xxx", "yaoi", "yellowshowers", "yiffy", "zoophilia" };
        return profanity_List;
    }

    /// <summary>
    /// Returns a fresh List&lt;string&gt; of 272 entries. Every entry must stay lowercase:
    /// containsBadWord lowercases only the input, so an entry containing a capital letter could
    /// never match.
    /// </summary>
    List<string> profanityList()
    {
        List<string> ls_profanity = new List<string>();

        ls_profanity.Add("2g1c");
        ls_profanity.Add("2girls1cup");
        // Short entries fire inside ordinary words; this one matches "canal" and "analysis", and
        // "ass" below matches "class".
        ls_profanity.Add("anal");
        ls_profanity.Add("annal");
        ls_profanity.Add("anilingus");
        ls_profanity.Add("anus");
        ls_profanity.Add("apeshit");
        ls_profanity.Add("arsehole");
        ls_profanity.Add("ass");
        ls_profanity.Add("asshole");
        ls_profanity.Add("assmunch");
        ls_profanity.Add("autoerotic");
        ls_profanity.Add("babeland");
        ls_profanity.Add("babybatter");
        ls_profanity.Add("ballgag");
        ls_profanity.Add("balllicking");
        ls_profanity.Add("ballsack");
        ls_profanity.Add("ballsucking");
        ls_profanity.Add("bangbros");
        ls_profanity.Add("bareback");
        ls_profanity.Add("barenaked");
        ls_profanity.Add("bastard");
        ls_profanity.Add("bastardo");
        ls_profanity.Add("bastinado");
        ls_profanity.Add("bbw");
        ls_profanity.Add("bdsm");
        ls_profanity.Add("beaner");
        ls_profanity.Add("beaners");
        // An entry with an inner space matches only when the input has exactly that single space;
        // "beavercleaver" or a double space does not match.
        ls_profanity.Add("beaver cleaver");
        ls_profanity.Add("beaverlips");
        ls_profanity.Add("bestiality");
        ls_profanity.Add("bigblack");
        ls_profanity.Add("bigbreasts");
        ls_profanity.Add("bigknockers");
        ls_profanity.Add("bigtits");
        ls_profanity.Add("bimbos");
        ls_profanity.Add("birdlock");
        ls_profanity.Add("bitch");
        // This entry contains "bitch" on the line above, so it adds no new matches while that
        // shorter entry remains. Deleting the shorter entry is what would narrow the filter.
        ls_profanity.Add("bitches");
        ls_profanity.Add("blackcock");
        ls_profanity.Add("blondeaction");
        ls_profanity.Add("blondeonblonde action");
        ls_profanity.Add("blowjob");
        // This entry appears twice. The second copy never changes the result, because both copies
        // match the same inputs and the loop stops at the first hit.
        ls_profanity.Add("blowjob");
        ls_profanity.Add("bluewaffle");
        ls_profanity.Add("blumpkin");
        ls_profanity.Add("bollocks");
        ls_profanity.Add("bondage");
        ls_profanity.Add("boner");
        ls_profanity.Add("boob");
        ls_profanity.Add("boobs");
        ls_profanity.Add("bootycall");
        ls_profanity.Add("brunetteaction");
        ls_profanity.Add("bukkake");
        ls_profanity.Add("bulldyke");
        ls_profanity.Add("bullet vibe");
        ls_profanity.Add("bullshit");
        ls_profanity.Add("bunghole");
        // This entry also fires on "button" and "rebuttal".
        ls_profanity.Add("butt");
        ls_profanity.Add("buttcheeks");
        ls_profanity.Add("butthole");
        ls_profanity.Add("cameltoe");
        ls_profanity.Add("camgirl");
        ls_profanity.Add("camslut");
        ls_profanity.Add("camwhore");
        ls_profanity.Add("circlejerk");
        ls_profanity.Add("clit");
        ls_profanity.Add("clitoris");
        ls_profanity.Add("clusterfuck");
        ls_profanity.Add("cock");
        ls_profanity.Add("cocks");
        ls_profanity.Add("cornhole");
        ls_profanity.Add("creampie");
        ls_profanity.Add("cum");
        ls_profanity.Add("cumming");
        ls_profanity.Add("cunnilingus");
        ls_profanity.Add("cunt");
        ls_profanity.Add("daterape");
        ls_profanity.Add("deepthroat");
        ls_profanity.Add("dick");
        ls_profanity.Add("dildo");
        ls_profanity.Add("doggiestyle");
        ls_profanity.Add("doggystyle");
        ls_profanity.Add("dogstyle");
        ls_profanity.Add("dogestyle");
        ls_profanity.Add("dawgiestyle");
        ls_profanity.Add("dolcett");
        ls_profanity.Add("dong");
        ls_profanity.Add("doublepenetration");
        ls_profanity.Add("dpaction");
        ls_profanity.Add("dryhump");
        ls_profanity.Add("ecchi");
        ls_profanity.Add("ejaculation");
        ls_profanity.Add("erotic");
        ls_profanity.Add("erotism");
        ls_profanity.Add("faggot");
        ls_profanity.Add("fecal");
        ls_profanity.Add("felch");
        ls_profanity.Add("fellatio");
        ls_profanity.Add("feltch");
        ls_profanity.Add("femalesquirting");
        ls_profanity.Add("femdom");
        ls_profanity.Add("figging");
        ls_profanity.Add("fingerbang");
        ls_profanity.Add("fingering");
        ls_profanity.Add("fisting");
        ls_profanity.Add("foot fetish");
        ls_profanity.Add("footjob");
        ls_profanity.Add("frotting");
        ls_profanity.Add("fuck");
        // Misspelled variants are listed one by one because there is no fuzzy or letter-swap
        // matching; "fcuk" is not found by "fuck".
        ls_profanity.Add("fuk");
        ls_profanity.Add("fukk");
        ls_profanity.Add("fucck");
        ls_profanity.Add("fcuk");
        ls_profanity.Add("fuuck");
        ls_profanity.Add("fcukk");
        ls_profanity.Add("fuckin");
        ls_profanity.Add("fucking");
        ls_profanity.Add("fucktards");
        ls_profanity.Add("futanari");
        ls_profanity.Add("gangbang");
        ls_profanity.Add("gaysex");
        // Here the shorter entry comes after the longer one that contains it. Since order does not
        // affect the answer, every input matching "gaysex" above is also covered by this line.
        ls_profanity.Add("gay");
        ls_profanity.Add("genitals");
        ls_profanity.Add("genital");
        ls_profanity.Add("giantcock");
        ls_profanity.Add("girlon");
        ls_profanity.Add("gokkun");
        ls_profanity.Add("goldenshower");
        ls_profanity.Add("goodpoop");
        ls_profanity.Add("goregasm");
        ls_profanity.Add("grope");
        ls_profanity.Add("groupsex");
        ls_profanity.Add("guro");
        ls_profanity.Add("handjob");
        // This entry also fires on neutral words such as "homogeneous".
        ls_profanity.Add("homo");
        ls_profanity.Add("hardcore");
        ls_profanity.Add("hentai");
        ls_profanity.Add("hooker");
        ls_profanity.Add("incest");
        ls_profanity.Add("intercourse");
        ls_profanity.Add("jackoff");
        ls_profanity.Add("jailbait");
        ls_profanity.Add("jerk off");
        ls_profanity.Add("jizz");
        ls_profanity.Add("kike");
        ls_profanity.Add("kinbaku");
        ls_profanity.Add("kinkster");
        ls_profanity.Add("kinky");
        ls_profanity.Add("knobbing");
        ls_profanity.Add("lemonparty");
        ls_profanity.Add("lolita");
        ls_profanity.Add("lovemaking");
        ls_profanity.Add("malesquirting");
        ls_profanity.Add("masturbate");
        ls_profanity.Add("milf");
        ls_profanity.Add("missionaryposition");
        ls_profanity.Add("motherfucker");
        ls_profanity.Add("muffdiver");
        ls_profanity.Add("muffdiving");
        ls_profanity.Add("nambla");
        ls_profanity.Add("nawashi");
        ls_profanity.Add("negro");
        ls_profanity.Add("neonazi");
        ls_profanity.Add("nigga");
        ls_profanity.Add("nigger");
        ls_profanity.Add("nig nog");
        ls_profanity.Add("nimphomania");
        ls_profanity.Add("nipple");
        ls_profanity.Add("nipples");
        ls_profanity.Add("nude");
        ls_profanity.Add("nudity");
        ls_profanity.Add("nympho");
        ls_profanity.Add("nymphomania");
        ls_profanity.Add("octopussy");
        ls_profanity.Add("omorashi");
        ls_profanity.Add("onecuptwogirls");
        ls_profanity.Add("oneguyonejar");
        ls_profanity.Add("orgasm");
        ls_profanity.Add("orgy");
        ls_profanity.Add("paedophile");
        ls_profanity.Add("pedophile");
        ls_profanity.Add("paki");
        ls_profanity.Add("pedobear");
        ls_profanity.Add("pegging");
        ls_profanity.Add("penis");
        ls_profanity.Add("phonesex");
        ls_profanity.Add("pissing");
        ls_profanity.Add("pisspig");
        ls_profanity.Add("ponyplay");
        ls_profanity.Add("punany");
        ls_profanity.Add("poopchute");
        ls_profanity.Add("porn");
        ls_profanity.Add("porno");
        ls_profanity.Add("pornography");
        ls_profanity.Add("pubes");
        ls_profanity.Add("pussy");
        ls_profanity.Add("queaf");
        ls_profanity.Add("queef");
        ls_profanity.Add("quim");
        ls_profanity.Add("raghead");
        ls_profanity.Add("rape");
        ls_profanity.Add("raping");
        ls_profanity.Add("rapist");
        ls_profanity.Add("rectum");
        ls_profanity.Add("reversecowgirl");
        ls_profanity.Add("rimjob");
        ls_profanity.Add("rimming");
        ls_profanity.Add("rosy palm");
        ls_profanity.Add("sadism");
        ls_profanity.Add("santorum");
        // This entry also fires on "scatter".
        ls_profanity.Add("scat");
        ls_profanity.Add("schlong");
        ls_profanity.Add("scissoring");
        ls_profanity.Add("semen");
        // This entry alone already matches "sexo", "sexy" and any other input containing these
        // three letters, such as "sussex".
        ls_profanity.Add("sex");
        ls_profanity.Add("sexo");
        ls_profanity.Add("sexy");
        ls_profanity.Add("shavedpussy");
        ls_profanity.Add("shemale");
        ls_profanity.Add("shibari");
        ls_profanity.Add("shit");
        ls_profanity.Add("shitblimp");
        ls_profanity.Add("shitty");
        ls_profanity.Add("shota");
        ls_profanity.Add("shrimping");
        ls_profanity.Add("skeet");
        ls_profanity.Add("slanteye");
        ls_profanity.Add("slut");
        // The ampersand is compared literally, so "s & m" with spaces or "sandm" does not match.
        ls_profanity.Add("s&m");
        ls_profanity.Add("smut");
        ls_profanity.Add("sodomize");
        ls_profanity.Add("sodomy");
        ls_profanity.Add("spic");
        ls_profanity.Add("splooge");
        ls_profanity.Add("spooge");
        ls_profanity.Add("spunk");
        ls_profanity.Add("strapon");
        ls_profanity.Add("stripclub");
        ls_profanity.Add("styledoggy");
        // This entry already covers "sucks" on the next line, as well as "suckle".
        ls_profanity.Add("suck");
        ls_profanity.Add("sucks");
        ls_profanity.Add("suicidegirls");
        ls_profanity.Add("swastika");
        ls_profanity.Add("tastemy");
        ls_profanity.Add("teabagging");
        ls_profanity.Add("threesome");
        ls_profanity.Add("throating");
        ls_profanity.Add("tiedup");
        ls_profanity.Add("tits");
        ls_profanity.Add("titties");
        ls_profanity.Add("titty");
        ls_profanity.Add("tongueina");
        ls_profanity.Add("topless");
        ls_profanity.Add("tosser");
        ls_profanity.Add("tranny");
        ls_profanity.Add("tribadism");
        ls_profanity.Add("tushy");
        ls_profanity.Add("twat");
        ls_profanity.Add("twinkie");
        ls_profanity.Add("twogirlsonecup");
        ls_profanity.Add("urethra");
        ls_profanity.Add("urophilia");
        ls_profanity.Add("vagina");
        ls_profanity.Add("vibrator");
        ls_profanity.Add("vulva");
        ls_profanity.Add("wank");
        ls_profanity.Add("xxx");
        ls_profanity.Add("yaoi");
        ls_profanity.Add("yellowshowers");
        ls_profanity.Add("yiffy");
        ls_profanity.Add("zoophilia");

        // Each call returns a new list, so no state carries over between checks, and changes to
        // the returned list last only for that call.
        return ls_profanity;
    }

}
