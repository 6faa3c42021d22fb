/*
 * Declares two enums: SmerKretanja with four members and TipParceta with forty members, grouped by
 * shared name prefixes.
 */
using UnityEngine;

public enum SmerKretanja
{
    Desno,
    Levo,
    Gore,
    Dole
}
public enum TipParceta
{
    /// <summary>
    /// Values are implicit from zero, so inserting a member renumbers every later one.
    /// </summary>
    NormalnoLevo,
    NormalnoDesno,
    NormalnoGore,
    NormalnoDole,
    Krivina1,
    Krivina2,
    Krivina3,
    Krivina4,
    PojedenoLevo,
    PojedenoDesno,
    PojedenoGore,
    PojedenoDole,
    PojedenoKrivina1,
    PojedenoKrivina2,
    PojedenoKrivina3,
    PojedenoKrivina4,
    GlavaDesno,
    GlavaLevo,
    GlavaGore,
    GlavaDole,
    GlavaPojedenoDesno,
    GlavaPojedenoLevo,
    GlavaPojedenoGore,
    GlavaPojedenoDole,
    RepDesno,
    RepLevo,
    RepGore,
    RepDole,
    /// <summary>
    /// PraznoPolje and Hrana stand alone between the four-member groups and the paired HranaSpec
    /// entries.
    /// </summary>
    PraznoPolje,
    Hrana,
    HranaSpec1Levo,
    HranaSpec1Desno,
    HranaSpec2Levo,
    HranaSpec2Desno,
    HranaSpec3Levo,
    HranaSpec3Desno,
    HranaSpec4Levo,
    HranaSpec4Desno,
    HranaSpec5Levo,
    HranaSpec5Desno
}
