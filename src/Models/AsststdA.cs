/*
 * A partial data class whose shown members are all public auto-implemented string properties with
 * no logic, so every value is held as text and starts as null until set. The properties follow a
 * repeated pattern: an unsuffixed block, then the same block again with each of the suffixes B, M,
 * E and I. These are followed by four single fields and a Status string.
 */
using System.Linq;

namespace RalriTor.Models
{
    public partial class AsststdA
    {
                /// <summary>
                /// SUBSIDIARY2 and PRINCIPAL1 to PRINCIPAL3 have no suffix and stand apart from the
                /// lettered groups below.
                /// </summary>
                public string SUBSIDIARY2 { get; set; }
                public string PRINCIPAL1 { get; set; }
                public string PRINCIPAL2 { get; set; }
                public string PRINCIPAL3 { get; set; }

                /// <summary>
                /// Ten unsuffixed members: P11 to P13, P21 to P23 and P31 to P34. There is no P14
                /// or P24, so the third row alone has a fourth entry. Each suffixed group below
                /// repeats these ten names.
                /// </summary>
                public string P11 { get; set; }
                public string P12 { get; set; }
                public string P13 { get; set; }
                public string P21 { get; set; }
                public string P22 { get; set; }
                public string P23 { get; set; }
                public string P31 { get; set; }
                public string P32 { get; set; }
                public string P33 { get; set; }
                public string P34 { get; set; }
                public string GPB { get; set; }
                public string S2B { get; set; }
                public string P11B { get; set; }
                public string P12B { get; set; }
                public string P13B { get; set; }
                public string P21B { get; set; }
                public string P22B { get; set; }
                public string P23B { get; set; }
                public string P31B { get; set; }
                public string P32B { get; set; }
                public string P33B { get; set; }
                public string P34B { get; set; }
                /// <summary>
                /// M group, with the same twelve-member layout as the B group.
                /// </summary>
                public string GPM { get; set; }
                public string S2M { get; set; }
                public string P11M { get; set; }
                public string P12M { get; set; }
                public string P13M { get; set; }
                public string P21M { get; set; }
                public string P22M { get; set; }
                public string P23M { get; set; }
                public string P31M { get; set; }
                public string P32M { get; set; }
                public string P33M { get; set; }
                public string P34M { get; set; }
                /// <summary>
                /// E group, with the same twelve-member layout as the B group.
                /// </summary>
                public string GPE { get; set; }
                public string S2E { get; set; }
                public string P11E { get; set; }
                public string P12E { get; set; }
                public string P13E { get; set; }
                public string P21E { get; set; }
                public string P22E { get; set; }
                public string P23E { get; set; }
                public string P31E { get; set; }
                public string P32E { get; set; }
                public string P33E { get; set; }
                public string P34E { get; set; }
                public string GPI { get; set; }
                public string S2I { get; set; }
                public string P11I { get; set; }
                public string P12I { get; set; }
                public string P13I { get; set; }
                public string P21I { get; set; }
                public string P22I { get; set; }
                public string P23I { get; set; }
                public string P31I { get; set; }
                public string P32I { get; set; }
                public string P33I { get; set; }
                public string P34I { get; set; }
                /// <summary>
                /// SUB2 carries one member for each of the four suffixes B, M, E and I, apart from
                /// the twelve-member groups.
                /// </summary>
                public string SUB2B { get; set; }
                public string SUB2M { get; set; }
                public string SUB2E { get; set; }
                public string SUB2I { get; set; }
                /// <summary>
                /// These are plain strings. Nothing here parses, checks or limits their contents.
                /// </summary>
                public string CLASSTEACHER { get; set; }
                public string CONDUCT { get; set; }
                public string THIS_TERM { get; set; }
                public string OTHER_REQ { get; set; }
                public string FEES { get; set; }
                public string Status { get; set; }
            }
}
