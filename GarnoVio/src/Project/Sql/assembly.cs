/*
 * Provides a fixed set of static strings. All but GarnoVio_TaSpAuditoria__214 return the result of
 * a call on A with their own literal argument, and TAss_GarnoVio fills two markers in one such
 * text. Every property is expression-bodied, so each read makes the call again and nothing is
 * cached; a caller that needs one text several times can keep it in a local. The members are
 * static and the class holds no fields, so no instance is needed to read them. Inside
 * GarnoVio.Project.Sql the simple name Assembly binds to this class, not to
 * System.Reflection.Assembly, because types of the enclosing namespace take precedence over those
 * imported by using directives.
 */
using System;
using System.Reflection;

namespace GarnoVio.Project.Sql {
public class Assembly {
  public Assembly () { }

  public static string GarnoVio_TGR_CREATE => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3021783);

  public static string GarnoVio_TGR_Config => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3032223);

  /// <summary>
  /// Gets a template, replaces every occurrence of the first marker with sFile, then replaces every
  /// occurrence of the second marker with sVersion in that result. Because the second Replace runs
  /// on the output of the first, any second-marker text inside sFile is also replaced by sVersion.
  /// Passing null as sFile or sVersion makes String.Replace remove that marker instead of filling
  /// it.
  /// </summary>
  public static string TAss_GarnoVio (string sFile, string sVersion) => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3036063).Replace (A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (71550), sFile).Replace (A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3047211), sVersion);

  /// <summary>
  /// Audit script 214 (InitDBDAL). Hidden like the scripts above, and its key is not in this code:
  /// not decoded, it reads as "" (see README, "Hidden values").
  /// </summary>
  public static string GarnoVio_TaSpAuditoria__214 => "";

  public static string GarnoVio_Querys => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3047226);

  /// <summary>
  /// Several names come in pairs, one with a suffix and one without, such as this one and
  /// GarnoVio_TGR_Exis below. Each member of a pair passes a different argument, so the two return
  /// separate texts, and changing which one a caller reads changes the text it gets.
  /// </summary>
  public static string GarnoVio_TGR_Exis_Old_2019_09_17 => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3049526);

  public static string GarnoVio_TGR_Exis => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3061060);

  public static string GarnoVio_TGR_Historico_Lote => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3081118);

  public static string GarnoVio_TGR_Seri_Old_2019_09_17 => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3110654);

  public static string GarnoVio_TGR_Seri => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3119990);

  public static string GarnoVio_TGR_TaxPrd_Old_2019_09_17 => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3140986);

  public static string GarnoVio_TGR_TaxPrd => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3152690);

  public static string GarnoVio_TGR_TaxSrv_Old_2019_09_17 => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3172882);

  public static string GarnoVio_TGR_TaxSrv => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3184622);

  public static string GarnoVio_TGR_Clie_OLd_2019_09_14 => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3204814);

  public static string GarnoVio_TGR_Clie_OLD20200515 => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3215726);

  public static string GarnoVio_TGR_Clie => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3234794);

  public static string GarnoVio_TGR_CodBar_Old_2019_09_16 => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3235394);

  public static string GarnoVio_TGR_CodBar_OLD20200515 => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3246108);

  public static string GarnoVio_TGR_CodBar => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3265480);

  public static string GarnoVio_TGR_Conv => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3266124);

  public static string GarnoVio_TGR_Depo => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3276668);

  public static string GarnoVio_TGR_Insta => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3287354);

  public static string GarnoVio_TGR_Lot_Old_2019_09_17 => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3298132);

  public static string GarnoVio_TGR_Lot => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3308576);

  public static string GarnoVio_TGR_Meca => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3327498);

  public static string GarnoVio_TGR_Ofer => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3338136);

  public static string GarnoVio_TGR_Oper => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3348678);

  public static string GarnoVio_TGR_Part_2019_09_17 => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3359248);

  public static string GarnoVio_TGR_Part => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3369800);

  public static string GarnoVio_TGR_Prod_Old_2019_09_16 => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3388868);

  public static string GarnoVio_TGR_Prod => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3399406);

  public static string GarnoVio_SAPROD_LOG => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3418582);

  public static string GarnoVio_TGR_Serv_2019_09_16 => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3423024);

  public static string GarnoVio_TGR_Serv => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3433570);

  public static string GarnoVio_TGR_Tarj => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3452750);

  /// <summary>
  /// The class keeps no state between reads, so these properties can be read in any order and any
  /// number of times.
  /// </summary>
  public static string GarnoVio_TGR_Vend => A.cd693e574c368c436d0d4810cfdb997df.c11bf5b83f0170dfff4e7631a3e738baf (3463404);
} }
