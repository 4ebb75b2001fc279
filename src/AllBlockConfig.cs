/*
 * Holds one fixed JSON object as text and hands it out through Config; nothing in the class parses
 * it, so each reader must decode it as JSON. The object maps numeric string ids to records with
 * name, scoreLimit and introduction. They come in two groups: twenty ids from 100000 to 100019,
 * whose scoreLimit rises from 20 to 8000, and nine ids from 101001 to 101009, whose scoreLimit
 * goes from 5 up to 50. Each introduction value is the entry's name with Intro appended.
 */
using UnityEngine;

/// <summary>
/// 所有方块成就
/// </summary>
public static class AllBlockConfig
{
    /// <summary>
    /// Built once, when the class is first used, and never changed afterwards. The newlines and
    /// tabs inside most entries are plain JSON whitespace, so entries written with or without them
    /// decode the same way. Every entry except the last ends in a comma, and the last one, 101009,
    /// has none, which keeps the object valid JSON. Adding an entry after it means moving that
    /// comma. scoreLimit is quoted, so a decoder yields the string "20", not the number 20.
    /// </summary>
    private static System.Text.StringBuilder config = new System.Text.StringBuilder()
        .Append("{")
		//background
		.Append("\"100000\":{\"name\":\"Kepler-22b\",\"scoreLimit\":\"20\",\"introduction\":\"Kepler-22bIntro\"},")
		.Append("\"100001\":{\n\t  \"name\":\"Alpha Centauri Bb\",\n\t  \"scoreLimit\":\"60\",\n\t  \"introduction\":\"Alpha Centauri BbIntro\"\n\t},")
		.Append("\"100002\":{\n\t  \"name\":\"55Cancrie\",\n\t  \"scoreLimit\":\"100\",\n\t  \"introduction\":\"55CancrieIntro\"\n\t},")
		.Append("\"100003\":{\n\t  \"name\":\"Alpha Centauri A3\",\n\t  \"scoreLimit\":\"200\",\n\t  \"introduction\":\"Alpha Centauri A3Intro\"\n\t},")
		.Append("\"100004\":{\n\t  \"name\":\"Kepler 186f\",\n\t  \"scoreLimit\":\"400\",\n\t  \"introduction\":\"Kepler 186fIntro\"\n\t},")
		.Append("\"100005\":{\n\t  \"name\":\"Kapteyn b\",\n\t  \"scoreLimit\":\"800\",\n\t  \"introduction\":\"Kapteyn bIntro\"\n\t},")
		.Append("\"100006\":{\n\t  \"name\":\"Kepler 20f\",\n\t  \"scoreLimit\":\"1000\",\n\t  \"introduction\":\"Kepler 20fIntro\"\n\t},")
		.Append("\"100007\":{\n\t  \"name\":\"UCF 1.01\",\n\t  \"scoreLimit\":\"1200\",\n\t  \"introduction\":\"UCF 1.01Intro\"\n\t},")
		.Append("\"100008\":{\n\t  \"name\":\"HAT P 11b\",\n\t  \"scoreLimit\":\"1500\",\n\t  \"introduction\":\"HAT P 11bIntro\"\n\t},")
		.Append("\"100009\":{\n\t  \"name\":\"Alpha Centauri B 4\",\n\t  \"scoreLimit\":\"1800\",\n\t  \"introduction\":\"Alpha Centauri B 4Intro\"\n\t},\n")
		.Append("\"100010\":{\n\t  \"name\":\"Kepler 7B\",\n\t  \"scoreLimit\":\"2100\",\n\t  \"introduction\":\"Kepler 7BIntro\"\n\t},")
		.Append("\"100011\":{\n\t  \"name\":\"HD 40307 g\",\n\t  \"scoreLimit\":\"2500\",\n\t  \"introduction\":\"HD 40307 gIntro\"\n\t},")
		.Append("\"100012\":{\n\t  \"name\":\"Gliese 832c\",\n\t  \"scoreLimit\":\"3000\",\n\t  \"introduction\":\"Gliese 832cIntro\"\n\t},")
		.Append("\"100013\":{\n\t  \"name\":\"W.L.80061\",\n\t  \"scoreLimit\":\"3500\",\n\t  \"introduction\":\"W.L.80061Intro\"\n\t},")
		.Append("\"100014\":{\n\t  \"name\":\"CFBDSIR2149\",\n\t  \"scoreLimit\":\"4000\",\n\t  \"introduction\":\"CFBDSIR2149Intro\"\n\t},")
		.Append("\"100015\":{\n\t  \"name\":\"HD 85512 b\",\n\t  \"scoreLimit\":\"4500\",\n\t  \"introduction\":\"HD 85512 bIntro\"\n\t},")
		.Append("\"100016\":{\n\t  \"name\":\"OGLE 2005 BLG 390Lb\",\n\t  \"scoreLimit\":\"5000\",\n\t  \"introduction\":\"OGLE 2005 BLG 390LbIntro\"\n\t},")
		.Append("\"100017\":{\n\t  \"name\":\"YT1977 0520\",\n\t  \"scoreLimit\":\"6000\",\n\t  \"introduction\":\"YT1977 0520Intro\"\n\t},")
		.Append("\"100018\":{\n\t  \"name\":\"NGC 7293\",\n\t  \"scoreLimit\":\"7000\",\n\t  \"introduction\":\"NGC 7293Intro\"\n\t},")
		.Append("\"100019\":{\n\t  \"name\":\"Blackhole\",\n\t  \"scoreLimit\":\"8000\",\n\t  \"introduction\":\"BlackholeIntro\"\n\t},")
		//solar system	
		.Append("\"101001\":{\n\t  \"name\":\"Mercury\",\n\t  \"scoreLimit\":\"5\",\n\t  \"introduction\":\"MercuryIntro\"\n\t},")
		.Append("\"101002\":{\n\t  \"name\":\"Venus\",\n\t  \"scoreLimit\":\"10\",\n\t  \"introduction\":\"VenusIntro\"\n\t},")
		.Append("\"101003\":{\n\t  \"name\":\"Earth\",\n\t  \"scoreLimit\":\"15\",\n\t  \"introduction\":\"EarthIntro\"\n\t},")
		.Append("\"101004\":{\n\t  \"name\":\"Mars\",\n\t  \"scoreLimit\":\"20\",\n\t  \"introduction\":\"MarsIntro\"\n\t},")
		.Append("\"101005\":{\n\t  \"name\":\"Jupiter\",\n\t  \"scoreLimit\":\"30\",\n\t  \"introduction\":\"JupiterIntro\"\n\t},")
		.Append("\"101006\":{\n\t  \"name\":\"Saturn\",\n\t  \"scoreLimit\":\"50\",\n\t  \"introduction\":\"SaturnIntro\"\n\t},")
		.Append("\"101007\":{\n\t  \"name\":\"Uranus\",\n\t  \"scoreLimit\":\"50\",\n\t  \"introduction\":\"UranusIntro\"\n\t},")
		.Append("\"101008\":{\n\t  \"name\":\"Neptune\",\n\t  \"scoreLimit\":\"50\",\n\t  \"introduction\":\"NeptuneIntro\"\n\t},")
		.Append("\"101009\":{\n\t  \"name\":\"Pluto\",\n\t  \"scoreLimit\":\"50\",\n\t  \"introduction\":\"PlutoIntro\"\n\t}\n")
        .Append("}");

    public static string Config
    {
        get
        {
            // ToString builds a new string from the builder on each call, so every read copies the
            // whole text.
            return config.ToString();
        }
    }
}
