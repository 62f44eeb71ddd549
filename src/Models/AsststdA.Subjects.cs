/*
 * Holds one student's row for a term: identity fields such as ScIN, Year, Term, Class, Stream and
 * sLIN, the three name parts, House, PaymentCode, Gender, and many nullable string columns grouped
 * by subject prefix and suffix. Both photo converters accept an AsststdA and read only Class,
 * sLastName, sFirstName and sOtherName from it, turning them into a folder and a file name, so
 * those four property names must stay in step with the converters.
 */
namespace RalriTor.Models;

public partial class AsststdA
{
    public int Id { get; set; }
    /// <summary>
    /// Non-nullable with a null! initializer: the compiler accepts it, but the value is null until
    /// assigned, which holds equally for Year, Term, Class, Gender and sLIN.
    /// </summary>
    public string ScIN { get; set; } = null!;
    public string Year { get; set; } = null!;
    public string Term { get; set; } = null!;
    /// <summary>
    /// Class becomes the photo folder; when it is null or empty the URL converter uses UnknownClass
    /// and escapes any other value, and the local converter also treats whitespace-only as missing.
    /// </summary>
    public string Class { get; set; } = null!;
    /// <summary>
    /// Declared nullable yet initialised with null!, so Stream simply starts as null.
    /// </summary>
    public string? Stream { get; set; } = null!;
    /// <summary>
    /// Name parts are nullable here; for a null last or first name the URL converter substitutes
    /// UnknownLastName or UnknownFirstName, while the local converter leaves an empty gap that Trim
    /// removes.
    /// </summary>
    public string? sFirstName { get; set; }
    public string? sLastName { get; set; }
    /// <summary>
    /// sOtherName is appended after a space only when it has content, so last L, first F, other O
    /// give the file name L F O (escaped to L%20F%20O by the URL converter), and a null other name
    /// gives L F.
    /// </summary>
    public string? sOtherName { get; set; }
    /// <summary>
    /// Photo lookup in the converters builds its path from Class and the name parts, not from this
    /// property.
    /// </summary>
    public string? sPhotoPath { get; set; }
    public string? House { get; set; }
    public string? PaymentCode { get; set; }
    public string Gender { get; set; } = null!;
    public string? SUBA8 { get; set; }
    public string? SUBA9 { get; set; }
    public string? SUBA10 { get; set; }
    public string? SUBA11 { get; set; }
    public string? SUBA12 { get; set; }
    public string? SUBA13 { get; set; }
    public string? SUBA14 { get; set; }
    public string? SUBA15 { get; set; }
    public string? SUBA16 { get; set; }
    public string? SUBA17 { get; set; }
    public string? SUBA18 { get; set; }
    /// <summary>
    /// E-suffixed group: the seven fixed prefixes ENG, MAT, PHY, CHE, BIO, GEO and HIS, then SUBA8E
    /// to SUBA18E, eighteen columns in all.
    /// </summary>
    public string? ENGE { get; set; }
    public string? MATE { get; set; }
    public string? PHYE { get; set; }
    public string? CHEE { get; set; }
    public string? BIOE { get; set; }
    public string? GEOE { get; set; }
    public string? HISE { get; set; }
    public string? SUBA8E { get; set; }
    public string? SUBA9E { get; set; }
    public string? SUBA10E { get; set; }
    public string? SUBA11E { get; set; }
    public string? SUBA12E { get; set; }
    public string? SUBA13E { get; set; }
    public string? SUBA14E { get; set; }
    public string? SUBA15E { get; set; }
    public string? SUBA16E { get; set; }
    public string? SUBA17E { get; set; }
    public string? SUBA18E { get; set; }
    /// <summary>
    /// Numbered group: each of the seven fixed prefixes has columns 1 to 6, forty-two columns in
    /// all.
    /// </summary>
    public string? ENG1 { get; set; }
    public string? ENG2 { get; set; }
    public string? ENG3 { get; set; }
    public string? ENG4 { get; set; }
    public string? ENG5 { get; set; }
    public string? ENG6 { get; set; }
    public string? MAT1 { get; set; }
    public string? MAT2 { get; set; }
    public string? MAT3 { get; set; }
    public string? MAT4 { get; set; }
    public string? MAT5 { get; set; }
    public string? MAT6 { get; set; }
    public string? PHY1 { get; set; }
    public string? PHY2 { get; set; }
    public string? PHY3 { get; set; }
    public string? PHY4 { get; set; }
    public string? PHY5 { get; set; }
    public string? PHY6 { get; set; }
    public string? CHE1 { get; set; }
    public string? CHE2 { get; set; }
    public string? CHE3 { get; set; }
    public string? CHE4 { get; set; }
    public string? CHE5 { get; set; }
    public string? CHE6 { get; set; }
    public string? BIO1 { get; set; }
    public string? BIO2 { get; set; }
    public string? BIO3 { get; set; }
    public string? BIO4 { get; set; }
    public string? BIO5 { get; set; }
    public string? BIO6 { get; set; }
    public string? GEO1 { get; set; }
    public string? GEO2 { get; set; }
    public string? GEO3 { get; set; }
    public string? GEO4 { get; set; }
    public string? GEO5 { get; set; }
    public string? GEO6 { get; set; }
    public string? HIS1 { get; set; }
    public string? HIS2 { get; set; }
    public string? HIS3 { get; set; }
    public string? HIS4 { get; set; }
    public string? HIS5 { get; set; }
    public string? HIS6 { get; set; }
    /// <summary>
    /// Slots 8 to 15 each have columns 1 to 7, named slot then digit, so SUBA101 is slot 10 column
    /// 1 and SUBA157 is slot 15 column 7; these numbered columns stop at slot 15.
    /// </summary>
    public string? SUBA81 { get; set; }
    public string? SUBA82 { get; set; }
    public string? SUBA83 { get; set; }
    public string? SUBA84 { get; set; }
    public string? SUBA85 { get; set; }
    public string? SUBA86 { get; set; }
    public string? SUBA87 { get; set; }
    public string? SUBA91 { get; set; }
    public string? SUBA92 { get; set; }
    public string? SUBA93 { get; set; }
    public string? SUBA94 { get; set; }
    public string? SUBA95 { get; set; }
    public string? SUBA96 { get; set; }
    public string? SUBA97 { get; set; }
    public string? SUBA101 { get; set; }
    public string? SUBA102 { get; set; }
    public string? SUBA103 { get; set; }
    public string? SUBA104 { get; set; }
    public string? SUBA105 { get; set; }
    public string? SUBA106 { get; set; }
    public string? SUBA107 { get; set; }
    public string? SUBA111 { get; set; }
    public string? SUBA112 { get; set; }
    public string? SUBA113 { get; set; }
    public string? SUBA114 { get; set; }
    public string? SUBA115 { get; set; }
    public string? SUBA116 { get; set; }
    public string? SUBA117 { get; set; }
    public string? SUBA121 { get; set; }
    public string? SUBA122 { get; set; }
    public string? SUBA123 { get; set; }
    public string? SUBA124 { get; set; }
    public string? SUBA125 { get; set; }
    public string? SUBA126 { get; set; }
    public string? SUBA127 { get; set; }
    public string? SUBA131 { get; set; }
    public string? SUBA132 { get; set; }
    public string? SUBA133 { get; set; }
    public string? SUBA134 { get; set; }
    public string? SUBA135 { get; set; }
    public string? SUBA136 { get; set; }
    public string? SUBA137 { get; set; }
    public string? SUBA141 { get; set; }
    public string? SUBA142 { get; set; }
    public string? SUBA143 { get; set; }
    public string? SUBA144 { get; set; }
    public string? SUBA145 { get; set; }
    public string? SUBA146 { get; set; }
    public string? SUBA147 { get; set; }
    public string? SUBA151 { get; set; }
    public string? SUBA152 { get; set; }
    public string? SUBA153 { get; set; }
    public string? SUBA154 { get; set; }
    public string? SUBA155 { get; set; }
    public string? SUBA156 { get; set; }
    public string? SUBA157 { get; set; }
    /// <summary>
    /// I-suffixed group: the seven fixed prefixes, then SUBA8I to SUBA15I, fifteen columns; like
    /// the numbered slots it ends at 15.
    /// </summary>
    public string? ENGI { get; set; }
    public string? MATI { get; set; }
    public string? PHYI { get; set; }
    public string? CHEI { get; set; }
    public string? BIOI { get; set; }
    public string? GEOI { get; set; }
    public string? HISI { get; set; }
    public string? SUBA8I { get; set; }
    public string? SUBA9I { get; set; }
    public string? SUBA10I { get; set; }
    public string? SUBA11I { get; set; }
    public string? SUBA12I { get; set; }
    public string? SUBA13I { get; set; }
    public string? SUBA14I { get; set; }
    public string? SUBA15I { get; set; }
    public string sLIN { get; set; } = null!;
    /// <summary>
    /// NEXT_TERM is optional and stays null unless set.
    /// </summary>
    public string? NEXT_TERM { get; set; }
}
