/*
 * Holds one student's row with the same field layout as AsststdA, except that the grouped subject
 * columns carry the SUB prefix instead of SUBA and Stream and the three name parts are declared
 * non-nullable. The photo converters test for AsststdL before AsststdA and read the same Class,
 * sLastName, sFirstName and sOtherName properties from either, so both types must keep those
 * names.
 */
namespace RalriTor.Models;

public class AsststdL
{
    public int Id { get; set; }
    /// <summary>
    /// ScIN, Year, Term, Class, Gender and sLIN use null! on a non-nullable string: no compiler
    /// warning, but each reads null until populated.
    /// </summary>
    public string ScIN { get; set; } = null!;
    public string Year { get; set; } = null!;
    public string Term { get; set; } = null!;
    /// <summary>
    /// Worked path for the local converter: Class X with names L, F and a blank other name gives
    /// X/L F.jpg under its base folder, then X/L F.png, then the default photo when neither file
    /// exists.
    /// </summary>
    public string Class { get; set; } = null!;
    /// <summary>
    /// Stream is non-nullable here, unlike AsststdA, yet still starts as null.
    /// </summary>
    public string Stream { get; set; } = null!;
    /// <summary>
    /// The non-nullable annotation does not stop null at run time, so the URL converter's
    /// UnknownFirstName and UnknownLastName placeholders and the local converter's Trim still apply
    /// to these values.
    /// </summary>
    public string sFirstName { get; set; }= null!;
    public string sLastName { get; set; } = null!;
    /// <summary>
    /// sOtherName is required by annotation but may be blank; both converters then leave it out
    /// instead of keeping a trailing space.
    /// </summary>
    public string sOtherName { get; set; } = null!;
    /// <summary>
    /// The converters do not read this value and derive the photo location from Class and the
    /// names.
    /// </summary>
    public string? sPhotoPath { get; set; }
    public string? House { get; set; }
    public string? PaymentCode { get; set; }
    public string Gender { get; set; }= null!;
    public string? SUB8 { get; set; }
    public string? SUB9 { get; set; }
    public string? SUB10 { get; set; }
    public string? SUB11 { get; set; }
    public string? SUB12 { get; set; }
    public string? SUB13 { get; set; }
    public string? SUB14 { get; set; }
    public string? SUB15 { get; set; }
    public string? SUB16 { get; set; }
    public string? SUB17 { get; set; }
    public string? SUB18 { get; set; }
    /// <summary>
    /// E-suffixed group: ENG, MAT, PHY, CHE, BIO, GEO and HIS, then SUB8E to SUB18E, eighteen
    /// columns.
    /// </summary>
    public string? ENGE { get; set; }
    public string? MATE { get; set; }
    public string? PHYE { get; set; }
    public string? CHEE { get; set; }
    public string? BIOE { get; set; }
    public string? GEOE { get; set; }
    public string? HISE { get; set; }
    public string? SUB8E { get; set; }
    public string? SUB9E { get; set; }
    public string? SUB10E { get; set; }
    public string? SUB11E { get; set; }
    public string? SUB12E { get; set; }
    public string? SUB13E { get; set; }
    public string? SUB14E { get; set; }
    public string? SUB15E { get; set; }
    public string? SUB16E { get; set; }
    public string? SUB17E { get; set; }
    public string? SUB18E { get; set; }
    /// <summary>
    /// Columns 1 to 6 for each of the seven fixed prefixes, forty-two properties.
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
    /// Slots 8 to 15 carry columns 1 to 7, named slot then digit, so SUB153 is slot 15 column 3; no
    /// numbered columns exist for slots 16 to 18.
    /// </summary>
    public string? SUB81 { get; set; }
    public string? SUB82 { get; set; }
    public string? SUB83 { get; set; }
    public string? SUB84 { get; set; }
    public string? SUB85 { get; set; }
    public string? SUB86 { get; set; }
    public string? SUB87 { get; set; }
    public string? SUB91 { get; set; }
    public string? SUB92 { get; set; }
    public string? SUB93 { get; set; }
    public string? SUB94 { get; set; }
    public string? SUB95 { get; set; }
    public string? SUB96 { get; set; }
    public string? SUB97 { get; set; }
    public string? SUB101 { get; set; }
    public string? SUB102 { get; set; }
    public string? SUB103 { get; set; }
    public string? SUB104 { get; set; }
    public string? SUB105 { get; set; }
    public string? SUB106 { get; set; }
    public string? SUB107 { get; set; }
    public string? SUB111 { get; set; }
    public string? SUB112 { get; set; }
    public string? SUB113 { get; set; }
    public string? SUB114 { get; set; }
    public string? SUB115 { get; set; }
    public string? SUB116 { get; set; }
    public string? SUB117 { get; set; }
    public string? SUB121 { get; set; }
    public string? SUB122 { get; set; }
    public string? SUB123 { get; set; }
    public string? SUB124 { get; set; }
    public string? SUB125 { get; set; }
    public string? SUB126 { get; set; }
    public string? SUB127 { get; set; }
    public string? SUB131 { get; set; }
    public string? SUB132 { get; set; }
    public string? SUB133 { get; set; }
    public string? SUB134 { get; set; }
    public string? SUB135 { get; set; }
    public string? SUB136 { get; set; }
    public string? SUB137 { get; set; }
    public string? SUB141 { get; set; }
    public string? SUB142 { get; set; }
    public string? SUB143 { get; set; }
    public string? SUB144 { get; set; }
    public string? SUB145 { get; set; }
    public string? SUB146 { get; set; }
    public string? SUB147 { get; set; }
    public string? SUB151 { get; set; }
    public string? SUB152 { get; set; }
    public string? SUB153 { get; set; }
    public string? SUB154 { get; set; }
    public string? SUB155 { get; set; }
    public string? SUB156 { get; set; }
    public string? SUB157 { get; set; }
    /// <summary>
    /// I-suffixed group: the seven fixed prefixes, then SUB8I to SUB15I, so it also stops at slot
    /// 15.
    /// </summary>
    public string? ENGI { get; set; }
    public string? MATI { get; set; }
    public string? PHYI { get; set; }
    public string? CHEI { get; set; }
    public string? BIOI { get; set; }
    public string? GEOI { get; set; }
    public string? HISI { get; set; }
    public string? SUB8I { get; set; }
    public string? SUB9I { get; set; }
    public string? SUB10I { get; set; }
    public string? SUB11I { get; set; }
    public string? SUB12I { get; set; }
    public string? SUB13I { get; set; }
    public string? SUB14I { get; set; }
    public string? SUB15I { get; set; }
    /// <summary>
    /// sLIN is required by annotation but, like ScIN, begins as null.
    /// </summary>
    public string sLIN { get; set; } = null!;
    /// <summary>
    /// NEXT_TERM is optional text and stays null unless assigned.
    /// </summary>
    public string? NEXT_TERM { get; set; }
}
