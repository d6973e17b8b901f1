/*
 * Defines the entity classes that ForintBerEntities maps. OnModelCreating in that context
 * configures the relationships between them. Classes with navigation properties receive an
 * ILazyLoader from EF through a private constructor. Classes without navigation properties
 * (ELTARTOTT, KTGHELY, JOGLEVON, LEVON) have neither that constructor nor a loader. Keys marked
 * [Key] have names EF would not find by convention. The classes with an ID property get their key
 * from that property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Ber
{
    // The navigation properties load lazily: EF hands the ILazyLoader to the private constructor,
    // and each navigation reads its backing field through it.

    public class VALLAL
    {
        /// <summary>
        /// Used when program code creates a new entity. EF uses the private constructor below when
        /// it builds entities from query results.
        /// </summary>
        public VALLAL() { }
        /// <summary>
        /// EF chooses this constructor because of its ILazyLoader parameter and passes its loader
        /// in.
        /// </summary>
        private VALLAL(ILazyLoader lazyLoader) { LazyLoader = lazyLoader; }
        private ILazyLoader LazyLoader { get; set; }

        [Key]
        public int VAzon { get; set; }
        public string VNEV { get; set; }
        public string VTIPUS { get; set; }
        public string KELLKTG { get; set; }
        public string BANKSZLA { get; set; }
        public int UtolsoLekezeltUzenetSzama { get; set; }
        public bool? NemFotevGyakorlatiKepz { get; set; }
        public string GyakorlatiKepzes { get; set; }

        /// <summary>
        /// Starts as an empty set, so a new company has a collection that items can be added to
        /// before anything is loaded.
        /// </summary>
        private ICollection<KTGHELY> _KTGHELY = new HashSet<KTGHELY>();
        /// <summary>
        /// The first read loads the company's items from the database into the backing field. Later
        /// reads return the field. The setter writes the field without loading.
        /// </summary>
        public ICollection<KTGHELY> KTGHELY { get => LazyLoader.Load(this, ref _KTGHELY); set => _KTGHELY = value; }
        private ICollection<SZEMELY> _SZEMELY = new HashSet<SZEMELY>();
        public ICollection<SZEMELY> SZEMELY { get => LazyLoader.Load(this, ref _SZEMELY); set => _SZEMELY = value; }
    }

    public class SZEMELY
    {
        public SZEMELY() { }
        private SZEMELY(ILazyLoader lazyLoader) { LazyLoader = lazyLoader; }
        private ILazyLoader LazyLoader { get; set; }

        [Key]
        public int SZEMELYAZ { get; set; }
        /// <summary>
        /// Foreign key to VALLAL.VAzon; it is configured in OnModelCreating with no navigation back
        /// to the company.
        /// </summary>
        public int VAzon { get; set; }
        public string VEZNEV { get; set; }
        public string KERNEV { get; set; }
        public string BANKSZLA { get; set; }
        public decimal? EKHOMaximum { get; set; }

        /// <summary>
        /// The same lazy pattern as in VALLAL: the first read loads this person's employments.
        /// </summary>
        private ICollection<JOGVISZONY> _JOGVISZONY = new HashSet<JOGVISZONY>();
        public ICollection<JOGVISZONY> JOGVISZONY { get => LazyLoader.Load(this, ref _JOGVISZONY); set => _JOGVISZONY = value; }
    }

    public class JOGVISZONY
    {
        public JOGVISZONY() { }
        private JOGVISZONY(ILazyLoader lazyLoader) { LazyLoader = lazyLoader; }
        private ILazyLoader LazyLoader { get; set; }

        [Key]
        public int JOGAZON { get; set; }
        public int SZEMELYAZ { get; set; }
        /// <summary>
        /// The foreign key to a KTGHELY row. The navigation is called KTGHELY1 because a class
        /// cannot have two members with the same name. A null value means the employment has no
        /// linked row.
        /// </summary>
        public int? KTGHELY { get; set; }
        public DateTime? BELEP { get; set; }
        public DateTime? KILEP { get; set; }
        public string FoglalkozasModja { get; set; }
        public string FoglalkozasJellege { get; set; }
        public decimal? HAVIBER { get; set; }
        public string FogyatKedv { get; set; }
        public DateTime? FogyKedvKezdete { get; set; }
        public DateTime? FogyKedvVege { get; set; }
        public decimal? OnTevKoltseghanyad { get; set; }
        public string MasholTag { get; set; }
        public string Mas36Oras { get; set; }
        public string MasikVallNev { get; set; }
        public string MasikVallAdoszam { get; set; }
        public decimal? EVAEgyeniTBAlap { get; set; }
        public string SzakmTanJarFizMod { get; set; }
        public string SzakmTanKepzesiIdo { get; set; }
        public string EgyeniSZJA { get; set; }
        public string KATA { get; set; }
        public string KATAMagasabbAdo { get; set; }
        public string HazasKedv { get; set; }
        public DateTime? HazasKedvKezdete { get; set; }
        public DateTime? HazasKedvVege { get; set; }
        public decimal? HazasKedvMaxOsszeg { get; set; }
        public string EKHO { get; set; }
        public decimal? NemEKHOSzerintAdozo { get; set; }
        public string EKHOsKozteherTelj { get; set; }
        public string EKHOSportolo { get; set; }
        public string RegiFEOR { get; set; }
        public string FEOR { get; set; }
        public string Jogcim { get; set; }
        public DateTime? JogcimDatum { get; set; }
        public string GYEDMelletiMunkavegzes { get; set; }
        public DateTime? GYEDMelletiMunkavegzesTol { get; set; }
        public DateTime? GYEDMelletiMunkavegzesIg { get; set; }
        public string GYESMelletiMunkavegzes { get; set; }
        public DateTime? GYESMelletiMunkavegzesTol { get; set; }
        public DateTime? GYESMelletiMunkavegzesIg { get; set; }
        public string MinJarAlapTagSzocho { get; set; }

        private SZEMELY _SZEMELY;
        /// <summary>
        /// Filled from SZEMELYAZ, and the inverse of SZEMELY.JOGVISZONY.
        /// </summary>
        public SZEMELY SZEMELY { get => LazyLoader.Load(this, ref _SZEMELY); set => _SZEMELY = value; }
        private KTGHELY _KTGHELY1;
        public KTGHELY KTGHELY1 { get => LazyLoader.Load(this, ref _KTGHELY1); set => _KTGHELY1 = value; }
        private ICollection<SZAMFEJT> _SZAMFEJT = new HashSet<SZAMFEJT>();
        /// <summary>
        /// AtutalasiMegbizasControl and FoForm walk from a person through this collection, so a
        /// read here can trigger a query.
        /// </summary>
        public ICollection<SZAMFEJT> SZAMFEJT { get => LazyLoader.Load(this, ref _SZAMFEJT); set => _SZAMFEJT = value; }
        private ICollection<JOGLEVON> _JOGLEVON = new HashSet<JOGLEVON>();
        /// <summary>
        /// Configured with no navigation from JOGLEVON back to the employment.
        /// </summary>
        public ICollection<JOGLEVON> JOGLEVON { get => LazyLoader.Load(this, ref _JOGLEVON); set => _JOGLEVON = value; }
    }

    /// <summary>
    /// Reached only through JOGEltartott.ELTARTOTT; nothing navigates from this class.
    /// </summary>
    public class ELTARTOTT
    {
        [Key]
        public int ELTARTAZ { get; set; }
        public int SZEMELYAZ { get; set; }
    }

    /// <summary>
    /// Links an employment to an ELTARTOTT row for a given Honap value. Both links are configured
    /// with no collection on the other side.
    /// </summary>
    public class JOGEltartott
    {
        public JOGEltartott() { }
        private JOGEltartott(ILazyLoader lazyLoader) { LazyLoader = lazyLoader; }
        private ILazyLoader LazyLoader { get; set; }

        public int ID { get; set; }
        public int JOGAZON { get; set; }
        public int ELTARTAZ { get; set; }
        public int Honap { get; set; }

        private JOGVISZONY _JOGVISZONY;
        public JOGVISZONY JOGVISZONY { get => LazyLoader.Load(this, ref _JOGVISZONY); set => _JOGVISZONY = value; }
        private ELTARTOTT _ELTARTOTT;
        public ELTARTOTT ELTARTOTT { get => LazyLoader.Load(this, ref _ELTARTOTT); set => _ELTARTOTT = value; }
    }

    public class KTGHELY
    {
        [Key]
        public int KTGAZON { get; set; }
        public int VAzon { get; set; }
        public string KTGNEV { get; set; }
    }

    /// <summary>
    /// One payroll record of an employment. AtutalasiMegbizasControl filters on DATUM's year and
    /// month, uses NETTO as the transfer amount and KIFIZDAT as the order date.
    /// </summary>
    public class SZAMFEJT
    {
        public SZAMFEJT() { }
        private SZAMFEJT(ILazyLoader lazyLoader) { LazyLoader = lazyLoader; }
        private ILazyLoader LazyLoader { get; set; }

        public int ID { get; set; }
        public int JOGAZON { get; set; }
        public DateTime DATUM { get; set; }
        public string VEZNEV { get; set; }
        public string KERNEV { get; set; }
        public decimal NETTO { get; set; }
        public DateTime? KIFIZDAT { get; set; }
        /// <summary>
        /// Nullable, so a record may have no linked KTGHELY.
        /// </summary>
        public int? KTGAZON { get; set; }

        private JOGVISZONY _JOGVISZONY;
        public JOGVISZONY JOGVISZONY { get => LazyLoader.Load(this, ref _JOGVISZONY); set => _JOGVISZONY = value; }
        private KTGHELY _KTGHELY;
        public KTGHELY KTGHELY { get => LazyLoader.Load(this, ref _KTGHELY); set => _KTGHELY = value; }
    }

    /// <summary>
    /// LEVAZON holds a LEVON key, but no navigation or relationship is configured for it. The
    /// nullable amount and percentage columns may each be left empty.
    /// </summary>
    public class JOGLEVON
    {
        public int ID { get; set; }
        public int JOGAZON { get; set; }
        public int LEVAZON { get; set; }
        public decimal? LEVFT { get; set; }
        public decimal? LEVSZAZ { get; set; }
        public decimal? LEVSZMIN { get; set; }
        public decimal? SZAZMAX { get; set; }
        public decimal? LEVMAX { get; set; }
        public decimal? LEVTILTMER { get; set; }
        public int Sorrend { get; set; }
    }

    public class LEVON
    {
        [Key]
        public int LEVAZON { get; set; }
        public string NEV { get; set; }

        /// <summary>
        /// Controls that show a LEVON object without a display member show its NEV.
        /// </summary>
        public override string ToString()
        {
            return NEV;
        }
    }
}
