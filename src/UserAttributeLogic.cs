/*
 * Moves attribute values between Tekla model objects and StruWalker entities and assemblies, in
 * both directions. An instance holds two tables keyed by Tekla property name, each entry giving a
 * display name and a type tag. The user attribute table is seeded in the constructor and can be
 * extended from an XML file in the model folder; the report property table is filled only from a
 * second XML file. The Apply methods read a Tekla object's string, double and integer values, find
 * or create the StruWalker definition with the entry's display name, and convert by type tag.
 * ExtractUserAttributes writes StruWalker values back as user properties, and the static
 * SetBrivorixRoleAttributes methods copy DataRow columns through fixed column maps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using AC.Applications.StruWalker.Controls;
using Tekla.Structures.Model;
using Entity = AC.Applications.StruWalker.Controls.Entity;
using Assembly = Tekla.Structures.Model.Assembly;

namespace BIMReview
{
  /// <summary>
  /// Not static: each instance owns its own definition tables, so definitions loaded from files
  /// into one instance do not reach another. The public static key sets and maps are shared by
  /// every instance.
  /// </summary>
  public class UserAttributeLogic
  {
    #region Member Fields

    /// <summary>
    /// Reference point for every date conversion here. Its Kind is Unspecified, and DateTime
    /// subtraction ignores Kind, so a UTC or local time is not shifted before its seconds are
    /// counted.
    /// </summary>
    public static readonly DateTime UnixEpochTime = new DateTime(1970, 1, 1);

    /// <summary>
    /// Tekla user property names for dates. The code here reads and writes them as seconds since
    /// UnixEpochTime, not as DateTime values.
    /// </summary>
    public static readonly string BrivorixDateReleased = "SM_DATE_RELEASED";
    public static readonly string BrivorixDateFabricated = "SM_DATE_FABRICATED";
    public static readonly string BrivorixDatePainted = "SM_DATE_PAINTED";
    public static readonly string BrivorixDateShipped = "SM_DATE_SHIPPED";
    public static readonly string BrivorixDateDeliveredToSite = "SM_DATE_DEL_TO_SITE";
    public static readonly string BrivorixDateCompleted = "SM_DATE_COMPLETED";
    public static readonly string BrivorixDateErected = "SM_DATE_ERECTED";

    /// <summary>
    /// Assembly-level property names. The three flags among them (on site, invoiced, on hold) are
    /// registered with the Integer tag and are also in BooleanUserAttributeKeys, which is what
    /// turns them into bool definitions.
    /// </summary>
    public static readonly string BrivorixAssemblyFabricatedBy = "SM_ASS_FAB_BY";
    public static readonly string BrivorixOnSite = "SM_ON_SITE";
    public static readonly string BrivorixAssemblyInvoiced = "SM_ASS_INVOICED";
    public static readonly string BrivorixAssemblyCurrentProductionProcess = "SM_ASS_CURPRODPRO";
    public static readonly string BrivorixAssemblyOnHold = "SM_ASS_ON_HOLD";
    public static readonly string BrivorixAssemblyVariationOrder = "SM_ASS_VARIAION_ORDER";


    /// <summary>
    /// Part-level counterparts of the assembly keys. Several share display names with assembly
    /// keys, for example "Fabricated By" and "Invoiced", so a lookup by name resolves both to one
    /// StruWalker definition.
    /// </summary>
    public static readonly string BrivorixDateCut = "SM_DATE_CUT";
    public static readonly string BrivorixPartFabricatedBy = "SM_PART_FAB_BY";
    public static readonly string BrivorixPartInvoiced = "SM_PART_INVOICED";
    public static readonly string BrivorixPartCurrentProductionProcess = "SM_PART_CURPRODPRO";
    public static readonly string BrivorixPartOnHold = "SM_PART_ON_HOLD";
    public static readonly string BrivorixPartVariationOrder = "SM_PART_VARIAION_ORDER";

    /// <summary>
    /// Quantity keys, seeded with an empty type tag, which no case in the Apply switches matches,
    /// so the Apply methods never copy them into StruWalker.
    /// </summary>
    public static readonly string BrivorixQsCategory = "SM_QS_CATEGORY";
    public static readonly string BrivorixQsUnit = "SM_QS_UNIT";

    /// <summary>
    /// Classification and CE keys, also seeded with an empty tag. BrivorixFabricatorCECertificate
    /// is the target of both status maps, each from a different source column.
    /// </summary>
    public static readonly string BrivorixCobieCategory = "SM_COBIE_CAT";
    public static readonly string BrivorixCEMarkingConsequence = "SM_CE_MARK_CON_CL";
    public static readonly string BrivorixCEMarkEx = "SM_CE_MARK_EX_CL";
    public static readonly string BrivorixFabricatorCECertificate = "SM_FAB_CEC_NUM";

    /// <summary>
    /// Purchasing and inventory keys. Of these, only the received date (Date), the allocated flag
    /// and the received-into-inventory flag (Integer) have non-empty type tags; the rest are seeded
    /// with empty tags.
    /// </summary>
    public static readonly string BrivorixPurchaseOrderNumber = "SM_PO_NUMBER";
    public static readonly string BrivorixSupplierName = "SM_SUPPLIER_NAME";
    public static readonly string BrivorixCuttingPlan = "SM_CUTTING_PLAN";
    public static readonly string BrivorixDateReceived = "SM_DATE_RECEIVED";
    public static readonly string BrivorixCovered = "SM_COVERED";
    public static readonly string BrivorixInventoryStatus = "SM_INV_STATUS";
    public static readonly string BrivorixAssemblyCurrentLocation = "SM_ASS_CURRENT_LOC";
    public static readonly string BrivorixPartCurrentLocation = "SM_PART_CURRENT_LOC";
    public static readonly string BrivorixHeatReference = "SM_HEAT_REF";
    public static readonly string BrivorixCEMarked = "SM_CE_MARKED";
    public static readonly string BrivorixReceivedIntoInventory = "SM_RECEIVED_INV";
    public static readonly string BrivorixCountryOfOrigin = "SM_COUNTRY_ORIGIN";
    public static readonly string BrivorixInventorySerialNumber = "SM_INV_ST_NUMBER";

    /// <summary>
    /// Both drawing status keys carry the display name "BIMReview Drawing Status", so they share
    /// one StruWalker definition.
    /// </summary>
    public static readonly string BrivorixAssemblyDrawingStatus = "SM_ASS_BR_DWG_STAT";
    public static readonly string BrivorixPartDrawingStatus = "SM_PART_BR_DWG_STAT";

    /// <summary>
    /// Keys read as flags. The integer definition lookups consult this set only when no definition
    /// with the display name exists yet, and then create a bool definition instead of an int one.
    /// The set is static and mutable, so an addition affects every instance.
    /// BrivorixReceivedIntoInventory is tagged Integer but is not in the set, so it gets an int
    /// definition when first created.
    /// </summary>
    public static HashSet<string> BooleanUserAttributeKeys = new HashSet<string>
    {
      BrivorixPartInvoiced,
      BrivorixPartOnHold,
      BrivorixCovered,
      BrivorixOnSite,
      BrivorixAssemblyInvoiced,
      BrivorixAssemblyOnHold,
      "WESTOK_PARTIAL_FIL",
      "WESTOK_FULL_FIL"
    };

    /// <summary>
    /// Every key here is seeded with the Date tag, and file entries cannot replace a seeded tag, so
    /// these keys are normally handled by the Date cases; the integer lookups use the set only to
    /// pick a DateTime type for a new definition.
    /// </summary>
    public static HashSet<string> DateUserAttributeKeys = new HashSet<string>
    {
      BrivorixDateCut,
      BrivorixDateReceived,
      BrivorixDateReleased,
      BrivorixDateDeliveredToSite,
      BrivorixDatePainted,
      BrivorixDateShipped,
      BrivorixDateErected,
      BrivorixDateCompleted,
      BrivorixDateFabricated
    };

    /// <summary>
    /// Assembly-level keys mapped to their display names. The names match those registered in
    /// AddBrivoRixRoleAttributes, which is what definition lookup by name relies on.
    /// </summary>
    public static readonly Dictionary<string, string> AssemblyAttributeKeys = new Dictionary<string, string>
    {
      {BrivorixAssemblyFabricatedBy, "Fabricated By"},
      {BrivorixOnSite, "On Site"},
      {BrivorixAssemblyInvoiced, "Invoiced"},
      {BrivorixAssemblyCurrentProductionProcess, "Current Production Process"},
      {BrivorixAssemblyOnHold, "On Hold"},
      {BrivorixDateReleased, "Date Released"},
      {BrivorixDateFabricated, "Date Fabricated"},
      {BrivorixDatePainted, "Date Painted"},
      {BrivorixDateShipped, "Date Shipped"},
      {BrivorixDateDeliveredToSite, "Date Delivered to Site"},
      {BrivorixDateCompleted, "Date Completed"},
      {BrivorixDateErected, "Date Erected"},
      {BrivorixCobieCategory, "COBie Category"},
      {BrivorixCEMarkingConsequence, "CE Marking Consequence Class"},
      {BrivorixCEMarkEx, "CE Marking EX Class"},
      {BrivorixFabricatorCECertificate, "Fabricator CE Certificate Number"},
      {BrivorixAssemblyCurrentLocation, "Current Location"},
      {BrivorixAssemblyVariationOrder, "Variation Order"},
      {BrivorixAssemblyDrawingStatus, "BIMReview Drawing Status"}
    };

    /// <summary>
    /// Part-level keys with display names, matching the names registered in
    /// AddBrivoRixRoleAttributes.
    /// </summary>
    public static readonly Dictionary<string, string> PartAttributeKeys = new Dictionary<string, string>
    {
      {BrivorixPartFabricatedBy, "Fabricated By"},
      {BrivorixPartInvoiced, "Invoiced"},
      {BrivorixPartCurrentProductionProcess, "Current Production Process"},
      {BrivorixPartOnHold, "On Hold"},
      {BrivorixDateReceived, "Date Received"},
      {BrivorixDateCut, "Date Cut"},
      {BrivorixQsCategory, "QS Category"},
      {BrivorixQsUnit, "QS Unit"},
      {BrivorixPurchaseOrderNumber, "Purchase Order Number"},
      {BrivorixSupplierName, "Supplier Name"},
      {BrivorixCuttingPlan, "Cutting Plan"},
      {BrivorixCovered, "Allocated Material"},
      {BrivorixInventoryStatus, "Inventory Status"},
      {BrivorixPartCurrentLocation, "Current Location"},
      {BrivorixHeatReference, "Heat Reference"},
      {BrivorixCEMarked, "CE Marked Material"},
      {BrivorixReceivedIntoInventory, "Received into Inventory"},
      {BrivorixCountryOfOrigin, "Country of Origin"},
      {BrivorixInventorySerialNumber, "Inventory Serial Tracking Number"},
      {BrivorixPartVariationOrder, "Variation Order"},
      {BrivorixPartDrawingStatus, "BIMReview Drawing Status"}
    };

    /// <summary>
    /// Progress keys drawn from both the part and assembly sets. Display names repeat ("Fabricated
    /// By", "Invoiced", "Current Production Process" and "On Hold" each appear twice), so a
    /// name-to-key lookup built from this map would hit duplicate names.
    /// </summary>
    public static readonly Dictionary<string, string> ProgressAttributeKeys = new Dictionary<string, string>
    {
      {BrivorixPartFabricatedBy, "Fabricated By"},
      {BrivorixPartInvoiced, "Invoiced"},
      {BrivorixPartCurrentProductionProcess, "Current Production Process"},
      {BrivorixPartOnHold, "On Hold"},
      {BrivorixDateCut, "Date Cut"},

      {BrivorixDateReleased, "Date Released"},
      {BrivorixDateFabricated, "Date Fabricated"},
      {BrivorixDateCompleted, "Date Completed"},

      {BrivorixAssemblyFabricatedBy, "Fabricated By"},
      {BrivorixOnSite, "On Site"},
      {BrivorixAssemblyInvoiced, "Invoiced"},
      {BrivorixAssemblyCurrentProductionProcess, "Current Production Process"},
      {BrivorixAssemblyOnHold, "On Hold"}
    };

    /// <summary>
    /// Mixes the two QS keys, which appear in PartAttributeKeys, with four keys from
    /// AssemblyAttributeKeys.
    /// </summary>
    public static readonly Dictionary<string, string> AssemblyCategoriesAttributeKeys = new Dictionary<string, string>
    {
      {BrivorixQsCategory, "QS Category"},
      {BrivorixQsUnit, "QS Unit"},
      {BrivorixCobieCategory, "COBie Category"},
      {BrivorixCEMarkingConsequence, "CE Marking Consequence Class"},
      {BrivorixCEMarkEx, "CE Marking EX Class"},
      {BrivorixFabricatorCECertificate, "Fabricator CE Certificate Number"},
    };

    /// <summary>
    /// The part-level purchasing keys plus the assembly current location and variation order, which
    /// share display names with their part counterparts.
    /// </summary>
    public static readonly Dictionary<string, string> PurchasingAttributeKeys = new Dictionary<string, string>
    {
      {BrivorixDateReceived, "Date Received"},
      {BrivorixPurchaseOrderNumber, "Purchase Order Number"},
      {BrivorixSupplierName, "Supplier Name"},
      {BrivorixCuttingPlan, "Cutting Plan"},
      {BrivorixCovered, "Allocated Material"},
      {BrivorixInventoryStatus, "Inventory Status"},
      {BrivorixPartCurrentLocation, "Current Location"},
      {BrivorixHeatReference, "Heat Reference"},
      {BrivorixCEMarked, "CE Marked Material"},
      {BrivorixReceivedIntoInventory, "Received into Inventory"},
      {BrivorixCountryOfOrigin, "Country of Origin"},
      {BrivorixInventorySerialNumber, "Inventory Serial Tracking Number"},
      {BrivorixPartVariationOrder, "Variation Order"},

      {BrivorixAssemblyCurrentLocation, "Current Location"},
      {BrivorixAssemblyVariationOrder, "Variation Order"}
    };

    /// <summary>
    /// Part and assembly drawing status keys under one display name.
    /// </summary>
    public static readonly Dictionary<string, string> DocumentManagementAttributeKeys = new Dictionary<string, string>
    {
      {BrivorixPartDrawingStatus, "BIMReview Drawing Status"},
      {BrivorixAssemblyDrawingStatus, "BIMReview Drawing Status"}
    };

    /// <summary>
    /// Column names of the status DataTable rows read by SetBrivorixRoleAttributes.
    /// </summary>
    public readonly static string BrivorixStatusContractMarkItemInstanceID = "ContractMarkItemInstanceID";
    public readonly static string BrivorixStatusContractMarkItemID = "ContractMarkItemID";
    public readonly static string BrivorixStatusContractListingID = "ContractListingID";
    /// <summary>
    /// The conversion applied to each mapped column is chosen from its DataColumn.DataType, not its
    /// name, so a date column typed as string is written as text rather than as seconds.
    /// </summary>
    public readonly static string BrivorixStatusDateCut = "DateCut";
    public readonly static string BrivorixStatusFabricatedBy = "FabricatedBy";
    public readonly static string BrivorixStatusPaintFinish = "PaintFinish";
    public readonly static string BrivorixStatusOnHold = "OnHold";
    public readonly static string BrivorixStatusCurrentProcess = "CurrentProcess";
    public readonly static string BrivorixStatusCurrentLocation = "CurrentLocation";
    public readonly static string BrivorixStatusQSCategory = "QSCategory";
    public readonly static string BrivorixStatusQSUnit = "QSUnit";
    public readonly static string BrivorixStatusCovered = "Covered";
    public readonly static string BrivorixStatusCuttingPlan = "CuttingPlan";
    public readonly static string BrivorixStatusPurchaseOrder = "PurchaseOrder";
    public readonly static string BrivorixStatusSupplier = "Supplier";
    public readonly static string BrivorixStatusReceived = "Received";
    public readonly static string BrivorixStatusDateReceived = "DateReceived";
    public readonly static string BrivorixStatusInventoryStatus = "InventoryStatus";
    public readonly static string BrivorixStatusHeatReference = "HeatReference";
    public readonly static string BrivorixStatusCountryOfOrigin = "CountryOfOrigin";
    public readonly static string BrivorixStatusSerialTrack = "SerialTrack";
    public readonly static string BrivorixStatusDocumentDrawingStatus = "DocumentDrawingStatus";

    public readonly static string BrivorixStatusPhase = "Phase";
    public readonly static string BrivorixStatusLot = "Lot";
    public readonly static string BrivorixStatusCompanyName = "CompanyName";
    public readonly static string BrivorixStatusContractDateReleased = "DateReleased";
    public readonly static string BrivorixStatusDateCompleted = "DateCompleted";
    public readonly static string BrivorixStatusDateFabricated = "DateFabricated";
    public readonly static string BrivorixStatusOnSite = "OnSite";
    public readonly static string BrivorixStatusFabricatorCECertificateNumber = "FabricatorCECertificateNumber";
    public readonly static string BrivorixStatusDateDeliveredToSite = "DateDeliveredToSite";

    public readonly static string BrivorixStatusCEMark = "CEMark";
    public readonly static string BrivorixStatusInvoiced = "Invoiced";
    public readonly static string BrivorixStatusCertificateNumber = "CertificateNumber";
    public readonly static string BrivorixStatusDocumentNumber = "DocumentNumber";

    /// <summary>
    /// Maps status table column names to part user attribute keys. Every key here must exist as a
    /// column in any row passed to SetBrivorixRoleAttributes.
    /// </summary>
    private static readonly Dictionary<string, string> BrivorixStatusStatusRolePartAttributeMap = new Dictionary<string, string>
    {
      {BrivorixStatusDateCut, BrivorixDateCut},
      {BrivorixStatusFabricatedBy, BrivorixPartFabricatedBy},
      {BrivorixStatusOnHold, BrivorixPartOnHold},
      {BrivorixStatusCurrentProcess, BrivorixPartCurrentProductionProcess},
      {BrivorixStatusCurrentLocation, BrivorixPartCurrentLocation},
      {BrivorixStatusQSCategory, BrivorixQsCategory},
      {BrivorixStatusQSUnit, BrivorixQsUnit},
      {BrivorixStatusCovered, BrivorixCovered},
      {BrivorixStatusPurchaseOrder, BrivorixPurchaseOrderNumber},
      {BrivorixStatusSupplier, BrivorixSupplierName},
      {BrivorixStatusCuttingPlan, BrivorixCuttingPlan},
      {BrivorixStatusReceived, BrivorixReceivedIntoInventory},
      {BrivorixStatusDateReceived, BrivorixDateReceived},
      {BrivorixStatusInventoryStatus, BrivorixInventoryStatus},
      {BrivorixStatusHeatReference, BrivorixHeatReference},
      {BrivorixStatusCountryOfOrigin, BrivorixCountryOfOrigin},
      {BrivorixStatusSerialTrack, BrivorixInventorySerialNumber},
      {BrivorixStatusDocumentDrawingStatus, BrivorixPartDrawingStatus},
      {BrivorixStatusCEMark, BrivorixCEMarkEx},
      {BrivorixStatusInvoiced, BrivorixPartInvoiced},
      {BrivorixStatusCertificateNumber, BrivorixFabricatorCECertificate},
      {BrivorixStatusDocumentNumber, BrivorixPartVariationOrder}
    };

    /// <summary>
    /// Assembly counterpart of the part map. FabricatedBy, OnHold, CurrentProcess, CurrentLocation
    /// and DocumentDrawingStatus appear in both maps, so one status row can feed a part and an
    /// assembly under different target keys. Every column named here must exist in rows passed to
    /// the assembly overload.
    /// </summary>
    private static readonly Dictionary<string, string> BrivorixStatusStatusRoleAssemblyAttributeMap = new Dictionary<string, string>
    {
      {BrivorixStatusContractDateReleased, BrivorixDateReleased},
      {BrivorixStatusDateCompleted, BrivorixDateCompleted},
      {BrivorixStatusDateFabricated, BrivorixDateFabricated},
      {BrivorixStatusFabricatedBy, BrivorixAssemblyFabricatedBy},
      {BrivorixStatusOnSite, BrivorixOnSite},
      {BrivorixStatusCurrentProcess, BrivorixAssemblyCurrentProductionProcess},
      {BrivorixStatusCurrentLocation, BrivorixAssemblyCurrentLocation},
      {BrivorixStatusOnHold, BrivorixAssemblyOnHold},
      {BrivorixStatusDocumentDrawingStatus, BrivorixAssemblyDrawingStatus},
      {BrivorixStatusDateDeliveredToSite, BrivorixDateDeliveredToSite},
      {BrivorixStatusFabricatorCECertificateNumber, BrivorixFabricatorCECertificate}
    };

    #endregion

    /// <summary>
    /// Seeds the user attribute table; the report property table stays empty until
    /// LoadExportPropertiesFromFile runs.
    /// </summary>
    public UserAttributeLogic()
    {
      // Seeding happens here, before any file can be loaded, and LoadExportAttributesFromFile
      // never replaces an existing key, so built-in type tags take priority over file entries with
      // the same key.
      AddBrivoRixRoleAttributes();
      // Added with an empty type tag, so the Apply switches skip it, but ExtractUserAttributes
      // still looks it up through the "EUA" prefix plus "Camber".
      mUserAttributeDefinitions.Add(TeklaAttributes.CamberReportKey, Tuple.Create("Camber", string.Empty));
    }

    /// <summary>
    /// Scratch tables for ApplyUserAttributes on a ModelObject. Each call replaces them and they
    /// keep the last object's values afterwards. The Assembly overload declares locals with the
    /// same names and leaves these fields alone.
    /// </summary>
    private Hashtable stringValues;
    private Hashtable doubleValues;
    private Hashtable integerValues;

    /// <summary>
    /// Report property name mapped to (display name, type tag); filled only by
    /// LoadExportPropertiesFromFile.
    /// </summary>
    private readonly Dictionary<string, Tuple<string, string>> mReportPropertyDefinitions = new Dictionary<string, Tuple<string, string>>();
    /// <summary>
    /// Tekla user property name mapped to (display name, type tag). The tags acted on are "Date",
    /// "Integer", "Decimal" and "Text"; an empty or other tag is skipped by the Apply methods.
    /// </summary>
    private readonly Dictionary<string, Tuple<string, string>> mUserAttributeDefinitions = new Dictionary<string, Tuple<string, string>>();

    /// <summary>
    /// Returns the live table, not a copy. Changing it while an Apply or Extract loop enumerates it
    /// makes the enumeration throw InvalidOperationException.
    /// </summary>
    public Dictionary<string, Tuple<string, string>> UserAttributes
    {
      get { return mUserAttributeDefinitions; }
    }

    /// <summary>
    /// Live report property table; the same rules as UserAttributes apply.
    /// </summary>
    public Dictionary<string, Tuple<string, string>> ReportProperties
    {
      get { return mReportPropertyDefinitions; }
    }

    /// <summary>
    /// Registers the built-in keys. Each Add throws on a duplicate key, so each key may appear only
    /// once here. Display names are not unique: part and assembly versions of a field share one,
    /// and lookups by name then return the same StruWalker definition for both.
    /// </summary>
    private void AddBrivoRixRoleAttributes()
    {
      // Date entries are read as seconds since UnixEpochTime by the Date cases of the Apply
      // methods.
      mUserAttributeDefinitions.Add(BrivorixDateReleased, Tuple.Create("Date Released", "Date"));
      mUserAttributeDefinitions.Add(BrivorixDateCompleted, Tuple.Create("Date Completed", "Date"));
      mUserAttributeDefinitions.Add(BrivorixDateFabricated, Tuple.Create("Date Fabricated", "Date"));
      mUserAttributeDefinitions.Add(BrivorixDatePainted, Tuple.Create("Date Painted", "Date"));
      mUserAttributeDefinitions.Add(BrivorixDateShipped, Tuple.Create("Date Shipped", "Date"));
      mUserAttributeDefinitions.Add(BrivorixDateDeliveredToSite, Tuple.Create("Date Delivered to Site", "Date"));
      mUserAttributeDefinitions.Add(BrivorixDateErected, Tuple.Create("Date Erected", "Date"));

      // Empty tag: no Apply case matches, so this value is not copied from Tekla into StruWalker,
      // though ExtractUserAttributes can still write it back.
      mUserAttributeDefinitions.Add(BrivorixAssemblyFabricatedBy, Tuple.Create("Fabricated By", string.Empty));
      // The Integer tag together with membership in BooleanUserAttributeKeys yields a bool
      // definition; the Integer case of the Apply methods shows how the stored integer is read.
      mUserAttributeDefinitions.Add(BrivorixOnSite, Tuple.Create("On Site", "Integer"));
      mUserAttributeDefinitions.Add(BrivorixAssemblyInvoiced, Tuple.Create("Invoiced", "Integer"));
      mUserAttributeDefinitions.Add(BrivorixAssemblyCurrentProductionProcess, Tuple.Create("Current Production Process", string.Empty));
      mUserAttributeDefinitions.Add(BrivorixAssemblyOnHold, Tuple.Create("On Hold", "Integer"));
      mUserAttributeDefinitions.Add(BrivorixAssemblyVariationOrder, Tuple.Create("Variation Order", string.Empty));

      mUserAttributeDefinitions.Add(BrivorixDateCut, Tuple.Create("Date Cut", "Date"));
      mUserAttributeDefinitions.Add(BrivorixPartFabricatedBy, Tuple.Create("Fabricated By", string.Empty));
      mUserAttributeDefinitions.Add(BrivorixPartInvoiced, Tuple.Create("Invoiced", "Integer"));
      mUserAttributeDefinitions.Add(BrivorixPartCurrentProductionProcess, Tuple.Create("Current Production Process", string.Empty));
      mUserAttributeDefinitions.Add(BrivorixPartOnHold, Tuple.Create("On Hold", "Integer"));
      mUserAttributeDefinitions.Add(BrivorixPartVariationOrder, Tuple.Create("Variation Order", string.Empty));

      mUserAttributeDefinitions.Add(BrivorixQsCategory, Tuple.Create("QS Category", string.Empty));
      mUserAttributeDefinitions.Add(BrivorixQsUnit, Tuple.Create("QS Unit", string.Empty));

      mUserAttributeDefinitions.Add(BrivorixCobieCategory, Tuple.Create("COBie Category", string.Empty));
      mUserAttributeDefinitions.Add(BrivorixCEMarkingConsequence, Tuple.Create("CE Marking Consequence Class", string.Empty));
      mUserAttributeDefinitions.Add(BrivorixCEMarkEx, Tuple.Create("CE Marking EX Class", string.Empty));
      mUserAttributeDefinitions.Add(BrivorixFabricatorCECertificate, Tuple.Create("Fabricator CE Certificate Number", string.Empty));

      mUserAttributeDefinitions.Add(BrivorixPurchaseOrderNumber, Tuple.Create("Purchase Order Number", string.Empty));
      mUserAttributeDefinitions.Add(BrivorixSupplierName, Tuple.Create("Supplier Name", string.Empty));
      mUserAttributeDefinitions.Add(BrivorixCuttingPlan, Tuple.Create("Cutting Plan", string.Empty));
      mUserAttributeDefinitions.Add(BrivorixDateReceived, Tuple.Create("Date Received", "Date"));
      mUserAttributeDefinitions.Add(BrivorixCovered, Tuple.Create("Allocated Material", "Integer"));
      mUserAttributeDefinitions.Add(BrivorixInventoryStatus, Tuple.Create("Inventory Status", string.Empty));
      mUserAttributeDefinitions.Add(BrivorixAssemblyCurrentLocation, Tuple.Create("Current Location", string.Empty));
      mUserAttributeDefinitions.Add(BrivorixPartCurrentLocation, Tuple.Create("Current Location", string.Empty));
      mUserAttributeDefinitions.Add(BrivorixHeatReference, Tuple.Create("Heat Reference", string.Empty));
      mUserAttributeDefinitions.Add(BrivorixCEMarked, Tuple.Create("CE Marked Material", string.Empty));
      // Integer tag but not a boolean key, so this entry gets an int definition when first
      // created.
      mUserAttributeDefinitions.Add(BrivorixReceivedIntoInventory, Tuple.Create("Received into Inventory", "Integer"));
      mUserAttributeDefinitions.Add(BrivorixCountryOfOrigin, Tuple.Create("Country of Origin", string.Empty));
      mUserAttributeDefinitions.Add(BrivorixInventorySerialNumber, Tuple.Create("Inventory Serial Tracking Number", string.Empty));

      mUserAttributeDefinitions.Add(BrivorixAssemblyDrawingStatus, Tuple.Create("BIMReview Drawing Status", string.Empty));
      mUserAttributeDefinitions.Add(BrivorixPartDrawingStatus, Tuple.Create("BIMReview Drawing Status", string.Empty));
      mUserAttributeDefinitions.Add("WESTOK_TOP_PROF", Tuple.Create("Westok Top Profile", string.Empty));
      mUserAttributeDefinitions.Add("WESTOK_BOTT_PROF", Tuple.Create("Westok Bottom Profile", string.Empty));
      // Decimal entries become float definitions, so double values are narrowed to float when
      // applied.
      mUserAttributeDefinitions.Add("WESTOK_HEIGHT", Tuple.Create("Westok Height", "Decimal"));
      mUserAttributeDefinitions.Add("WESTOK_CELL_DIA", Tuple.Create("Westok Cell Diameter", "Decimal"));
      mUserAttributeDefinitions.Add("WESTOK_CELL_PITCH", Tuple.Create("Westok Cell Pitch", "Decimal"));
      mUserAttributeDefinitions.Add("WESTOK_CELL_OFFSET", Tuple.Create("Westok Cell Offset", "Decimal"));
      mUserAttributeDefinitions.Add("WESTOK_DIST_1ST", Tuple.Create("Westok Distance to First Cell", "Decimal"));
      mUserAttributeDefinitions.Add("WESTOK_CAMBER", Tuple.Create("Westok Camber", "Decimal"));
      // Both infill entries are Integer-tagged and in BooleanUserAttributeKeys, so they also
      // become bool definitions.
      mUserAttributeDefinitions.Add("WESTOK_PARTIAL_FIL", Tuple.Create("Westok Partial Infils", "Integer"));
      mUserAttributeDefinitions.Add("WESTOK_FULL_FIL", Tuple.Create("Westok Full Infils", "Integer"));


    }


    /// <summary>
    /// Load the BIMReviewExportAttributes.xml file located in the Tekla model folder
    /// </summary>
    public static Dictionary<string, Tuple<string, string>> LoadBIMReviewExportAttributesFile(string teklaModelFolder)
    {
      // Returns an empty dictionary when the file is absent; callers merge the result into their
      // own table.
      var userAttributeDefinitions = new Dictionary<string, Tuple<string, string>>();

      var attributesFile = Path.Combine(teklaModelFolder, "BIMReviewExportAttributes.xml");
      if (File.Exists(attributesFile))
      {
        // A malformed file makes XElement.Load throw; nothing here catches it, so the exception
        // reaches the caller.
        var xelement = XElement.Load(attributesFile);

        // Only direct children of the root named Attribute are read; nested or differently named
        // elements are ignored.
        foreach (var xattribute in xelement.Elements("Attribute"))
        {
          // DataType is optional and defaults to an empty tag, which the Apply methods skip.
          string dataType = xattribute.Attribute("DataType") != null ? xattribute.Attribute("DataType").Value : string.Empty;
          // DisplayName and Key are required: a missing one makes Attribute return null, and
          // reading its Value then throws NullReferenceException.
          Tuple<string, string> keyValuePair = Tuple.Create(xattribute.Attribute("DisplayName").Value, dataType);
          // A key repeated in the file makes Add throw ArgumentException, which aborts the whole
          // load.
          userAttributeDefinitions.Add(xattribute.Attribute("Key").Value, keyValuePair);
        }
      }
      return userAttributeDefinitions;
    }

    /// <summary>
    /// Load the BIMReviewExportReportProperties.xml file located in the Tekla model folder
    /// </summary>
    public static Dictionary<string, Tuple<string, string>> LoadBIMReviewExportPropertiesFile(string teklaModelFolder)
    {
      // Same format and rules as the attributes file: Attribute elements with Key, DisplayName and
      // an optional DataType.
      var reportPropertyDefinitions = new Dictionary<string, Tuple<string, string>>();

      var propertiesFile = Path.Combine(teklaModelFolder, "BIMReviewExportReportProperties.xml");
      if (File.Exists(propertiesFile))
      {
        var xelement = XElement.Load(propertiesFile);

        foreach (var xattribute in xelement.Elements("Attribute"))
        {
          string dataType = xattribute.Attribute("DataType") != null ? xattribute.Attribute("DataType").Value : string.Empty;
          Tuple<string, string> keyValuePair = Tuple.Create(xattribute.Attribute("DisplayName").Value, dataType);
          // A repeated key throws here as well.
          reportPropertyDefinitions.Add(xattribute.Attribute("Key").Value, keyValuePair);
        }
      }
      return reportPropertyDefinitions;
    }

    /// <summary>
    /// Load the Tekla model attributes from a file, e.g. BIMReviewExportAttributes.xml
    /// </summary>
    public void LoadExportAttributesFromFile(string teklaModelFolder)
    {
      // The file is read again on each call.
      Dictionary<string, Tuple<string, string>> fileDefinitions = LoadBIMReviewExportAttributesFile(teklaModelFolder);

      foreach (var keyValuePair in fileDefinitions)
      {
        // An entry whose key is already present is ignored, so neither seeded entries nor entries
        // from an earlier load can be replaced; new keys are appended.
        if (mUserAttributeDefinitions.ContainsKey(keyValuePair.Key))
        {
        }
        else
          mUserAttributeDefinitions.Add(keyValuePair.Key, keyValuePair.Value);
      }
    }

    /// <summary>
    /// Load the Tekla model report properties from a file, e.g. BIMReviewExportReportProperties.xml
    /// </summary>
    public void LoadExportPropertiesFromFile(string teklaModelFolder)
    {
      // Reads the report properties file again on each call.
      Dictionary<string, Tuple<string, string>> fileDefinitions = LoadBIMReviewExportPropertiesFile(teklaModelFolder);

      foreach (var keyValuePair in fileDefinitions)
      {
        // Existing keys win, as in LoadExportAttributesFromFile, so loading the same file twice
        // adds nothing.
        if (mReportPropertyDefinitions.ContainsKey(keyValuePair.Key))
        {
        }
        else
          mReportPropertyDefinitions.Add(keyValuePair.Key, keyValuePair.Value);
      }
    }

    /// <summary>
    /// Copies a Tekla object's report properties onto a StruWalker entity. For each definition, the
    /// type tag picks the StruWalker definition type and the order in which the string, double and
    /// integer results are tried. The first table holding the key supplies the value, and a key
    /// found in none leaves the attribute unset. The loop does nothing until report properties have
    /// been loaded from file.
    /// </summary>
    public void ApplyReportProperties(ModelObject teklaObject, AC.Applications.StruWalker.Controls.Entity struwalkerEntity, StruWalkerModel struwalkerModel)
    {
      //  will be empty if they don't exist
      var properties = new ArrayList(mReportPropertyDefinitions.Keys);

      // Each query asks for every defined name at once; its bool result gates use of the matching
      // table below.
      var reportStringValues = new Hashtable();
      var stringExists = teklaObject.GetStringReportProperties(properties, ref reportStringValues);
      var reportDoubleValues = new Hashtable();
      var doubleExists = teklaObject.GetDoubleReportProperties(properties, ref reportDoubleValues);
      var reportIntegerValues = new Hashtable();
      var integerExists = teklaObject.GetIntegerReportProperties(properties, ref reportIntegerValues);

      AC.Applications.StruWalker.Controls.AttributeDefinition struwalkerAttributeDefinition = null;
      foreach (var userAttribute in mReportPropertyDefinitions)
      {
        // An empty or unknown tag matches no case, so the entry is skipped without a definition
        // being created.
        switch (userAttribute.Value.Item2)
        {
          // Text accepts any of the three kinds: string first, then double, then integer, each
          // converted to text.
          case "Text":
            struwalkerAttributeDefinition = GetStringAttributeDefinition(struwalkerModel, userAttribute);
            if (stringExists && reportStringValues.ContainsKey(userAttribute.Key))
            {
              struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, reportStringValues[userAttribute.Key].ToString());
            }
            else if (doubleExists && reportDoubleValues.ContainsKey(userAttribute.Key))
            {
              var value = (double)reportDoubleValues[userAttribute.Key];
              // Three decimals with the current culture's separator; 3.14159 gives "3.142" and 0.5
              // gives "0.500" where that separator is a point.
              struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, value.ToString("#0.000"));
            }
            else if (integerExists && reportIntegerValues.ContainsKey(userAttribute.Key))
            {
              var value = (int)reportIntegerValues[userAttribute.Key];
              struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, value.ToString());
            }
            break;
          // Integer tries string first, then double, then integer. The definition is int or bool
          // according to BooleanUserAttributeKeys, or keeps whatever type an existing definition
          // of the same name has.
          case "Integer":
            {
              struwalkerAttributeDefinition = GetIntegerAttributeDefinition(struwalkerModel, userAttribute);
              if (stringExists && reportStringValues.ContainsKey(userAttribute.Key))
              {
                int value;
                // Invariant parse with NumberStyles.Any, so "1,234" gives 1234; a string that does
                // not parse sets nothing, and no other table is tried.
                if (int.TryParse(reportStringValues[userAttribute.Key].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                  struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, value);
                }
              }
              else if (doubleExists && reportDoubleValues.ContainsKey(userAttribute.Key))
              {
                var value = (double)reportDoubleValues[userAttribute.Key];
                // The cast truncates toward zero: 2.9 becomes 2 and -2.9 becomes -2.
                struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, (int)value);
              }
              else if (integerExists && reportIntegerValues.ContainsKey(userAttribute.Key))
              {
                // An integer value on a bool definition is inverted: 0 becomes true and any other
                // value false. SetBrivorixRoleAttributes writes true as 0 to match this reading.
                if (struwalkerAttributeDefinition.DataType == typeof(bool))
                  struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, (int)reportIntegerValues[userAttribute.Key] == 0 ? true : false);
                else
                  struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, (int)reportIntegerValues[userAttribute.Key]);
              }
            }
            break;
          // Decimal tries double first, then integer, then string, so a value present in several
          // tables is taken from the double one.
          case "Decimal":
            struwalkerAttributeDefinition = GetDoubleAttributeDefinition(struwalkerModel, userAttribute);
            if (doubleExists && reportDoubleValues.ContainsKey(userAttribute.Key))
            {
              // Narrowing to float keeps about seven significant digits; 123456789.0 becomes
              // 123456792.
              struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, (float)(double)reportDoubleValues[userAttribute.Key]);
            }
            else if (integerExists && reportIntegerValues.ContainsKey(userAttribute.Key))
            {
              var value = (int)reportIntegerValues[userAttribute.Key];
              struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, (float)value);
            }
            else if (stringExists && reportStringValues.ContainsKey(userAttribute.Key))
            {
              float value;
              // Invariant parse, so "12.5" reads as 12.5 whatever the current culture; an
              // unparseable string sets nothing.
              if (float.TryParse(reportStringValues[userAttribute.Key].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value))
              {
                struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, value);
              }
            }
            break;
          // Date tries integer first, then double; a date held only as a string is not read.
          case "Date":
            struwalkerAttributeDefinition = GetDateAttributeDefinition(struwalkerModel, userAttribute);
            if (integerExists && reportIntegerValues.ContainsKey(userAttribute.Key))
            {
              var value = (int)reportIntegerValues[userAttribute.Key];
              // Dates are held as whole seconds since UnixEpochTime: 86400 gives one day after it,
              // and negative values give earlier times. The result has DateTimeKind.Unspecified.
              struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, UnixEpochTime.AddSeconds(value));
            }
            else if (doubleExists && reportDoubleValues.ContainsKey(userAttribute.Key))
            {
              var value = (double)reportDoubleValues[userAttribute.Key];
              // The double is truncated to whole seconds before being added: 90.7 gives 90 seconds
              // after the epoch.
              struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, UnixEpochTime.AddSeconds((int)value));
            }
            break;
        }
      }
    }

    /// <summary>
    /// Assembly version of the entity overload, with the same per-tag conversions and fallback
    /// order, writing to a StruWalker assembly.
    /// </summary>
    public void ApplyReportProperties(Assembly teklaAssembly, AC.Applications.StruWalker.Controls.Assembly struwalkerAssembly, StruWalkerModel struwalkerModel)
    {
      //  will be empty if they don't exist
      var properties = new ArrayList(mReportPropertyDefinitions.Keys);

      var reportStringValues = new Hashtable();
      var stringExists = teklaAssembly.GetStringReportProperties(properties, ref reportStringValues);
      var reportDoubleValues = new Hashtable();
      var doubleExists = teklaAssembly.GetDoubleReportProperties(properties, ref reportDoubleValues);
      var reportIntegerValues = new Hashtable();
      var integerExists = teklaAssembly.GetIntegerReportProperties(properties, ref reportIntegerValues);

      AC.Applications.StruWalker.Controls.AttributeDefinition struwalkerAttributeDefinition = null;
      foreach (var userAttribute in mReportPropertyDefinitions)
      {
        // Empty or unknown tags skip the entry here too.
        switch (userAttribute.Value.Item2)
        {
          case "Text":
            struwalkerAttributeDefinition = GetStringAttributeDefinition(struwalkerModel, userAttribute);
            if (stringExists && reportStringValues.ContainsKey(userAttribute.Key))
            {
              struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, reportStringValues[userAttribute.Key].ToString());
            }
            else if (doubleExists && reportDoubleValues.ContainsKey(userAttribute.Key))
            {
              var value = (double)reportDoubleValues[userAttribute.Key];
              // Same three-decimal, current-culture formatting as the entity overload.
              struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, value.ToString("#0.000"));
            }
            else if (integerExists && reportIntegerValues.ContainsKey(userAttribute.Key))
            {
              var value = (int)reportIntegerValues[userAttribute.Key];
              struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, value.ToString());
            }
            break;
          case "Integer":
            {
              struwalkerAttributeDefinition = GetIntegerAttributeDefinition(struwalkerModel, userAttribute);
              if (stringExists && reportStringValues.ContainsKey(userAttribute.Key))
              {
                int value;
                if (int.TryParse(reportStringValues[userAttribute.Key].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                  struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, value);
                }
              }
              else if (doubleExists && reportDoubleValues.ContainsKey(userAttribute.Key))
              {
                var value = (double)reportDoubleValues[userAttribute.Key];
                // Truncates toward zero, as in the entity overload.
                struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, (int)value);
              }
              else if (integerExists && reportIntegerValues.ContainsKey(userAttribute.Key))
              {
                // Same inverted reading of integers on bool definitions as the entity overload.
                if (struwalkerAttributeDefinition.DataType == typeof(bool))
                  struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, (int)reportIntegerValues[userAttribute.Key] == 0 ? true : false);
                else
                  struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, (int)reportIntegerValues[userAttribute.Key]);
              }
            }
            break;
          case "Decimal":
            struwalkerAttributeDefinition = GetDoubleAttributeDefinition(struwalkerModel, userAttribute);
            if (doubleExists && reportDoubleValues.ContainsKey(userAttribute.Key))
            {
              // Narrowed to float, with the same loss of precision as the entity overload.
              struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, (float)(double)reportDoubleValues[userAttribute.Key]);
            }
            else if (integerExists && reportIntegerValues.ContainsKey(userAttribute.Key))
            {
              var value = (int)reportIntegerValues[userAttribute.Key];
              struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, (float)value);
            }
            else if (stringExists && reportStringValues.ContainsKey(userAttribute.Key))
            {
              float value;
              if (float.TryParse(reportStringValues[userAttribute.Key].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value))
              {
                struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, value);
              }
            }
            break;
          case "Date":
            struwalkerAttributeDefinition = GetDateAttributeDefinition(struwalkerModel, userAttribute);
            if (integerExists && reportIntegerValues.ContainsKey(userAttribute.Key))
            {
              var value = (int)reportIntegerValues[userAttribute.Key];
              struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, UnixEpochTime.AddSeconds(value));
            }
            else if (doubleExists && reportDoubleValues.ContainsKey(userAttribute.Key))
            {
              var value = (double)reportDoubleValues[userAttribute.Key];
              // Double dates are truncated to whole seconds here too.
              struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, UnixEpochTime.AddSeconds((int)value));
            }
            break;
        }
      }
    }

    /// <summary>
    /// Same conversions as ApplyReportProperties, but over the user attribute table and every user
    /// property of the object, fetched without a name list. With the seeded table, only the Date,
    /// Integer and Decimal entries are copied; Text entries can come only from the attributes file.
    /// </summary>
    public void ApplyUserAttributes(ModelObject teklaObject, AC.Applications.StruWalker.Controls.Entity struwalkerEntity, StruWalkerModel struwalkerModel)
    {
      // Stores into the instance fields, so the three tables outlive the call until the next one
      // replaces them.
      stringValues = new Hashtable();
      var stringExists = teklaObject.GetStringUserProperties(ref stringValues);
      doubleValues = new Hashtable();
      var doubleExists = teklaObject.GetDoubleUserProperties(ref doubleValues);
      integerValues = new Hashtable();
      var integerExists = teklaObject.GetIntegerUserProperties(ref integerValues);

      AC.Applications.StruWalker.Controls.AttributeDefinition struwalkerAttributeDefinition = null;
      // An entry can create a StruWalker definition even when the object has no value for it,
      // because the definition is fetched before the value tables are checked.
      foreach (var userAttribute in mUserAttributeDefinitions)
      {
        switch (userAttribute.Value.Item2)
        {
          case "Text":
            struwalkerAttributeDefinition = GetStringAttributeDefinition(struwalkerModel, userAttribute);
            if (stringExists && stringValues.ContainsKey(userAttribute.Key))
            {
              struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, stringValues[userAttribute.Key].ToString());
            }
            else if (doubleExists && doubleValues.ContainsKey(userAttribute.Key))
            {
              var value = (double)doubleValues[userAttribute.Key];
              struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, value.ToString("#0.000"));
            }
            else if (integerExists && integerValues.ContainsKey(userAttribute.Key))
            {
              var value = (int)integerValues[userAttribute.Key];
              struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, value.ToString());
            }
            break;
          case "Integer":
            {
              struwalkerAttributeDefinition = GetIntegerAttributeDefinition(struwalkerModel, userAttribute);
              if (stringExists && stringValues.ContainsKey(userAttribute.Key))
              {
                int value;
                if (int.TryParse(stringValues[userAttribute.Key].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                  struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, value);
                }
              }
              else if (doubleExists && doubleValues.ContainsKey(userAttribute.Key))
              {
                var value = (double)doubleValues[userAttribute.Key];
                struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, (int)value);
              }
              else if (integerExists && integerValues.ContainsKey(userAttribute.Key))
              {
                if (struwalkerAttributeDefinition.DataType == typeof(bool))
                  struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, (int)integerValues[userAttribute.Key] == 0 ? true : false);
                else
                  struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, (int)integerValues[userAttribute.Key]);
              }
            }
            break;
          case "Decimal":
            struwalkerAttributeDefinition = GetDoubleAttributeDefinition(struwalkerModel, userAttribute);
            if (doubleExists && doubleValues.ContainsKey(userAttribute.Key))
            {
              struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, (float)(double)doubleValues[userAttribute.Key]);
            }
            else if (integerExists && integerValues.ContainsKey(userAttribute.Key))
            {
              var value = (int)integerValues[userAttribute.Key];
              struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, (float)value);
            }
            else if (stringExists && stringValues.ContainsKey(userAttribute.Key))
            {
              float value;
              if (float.TryParse(stringValues[userAttribute.Key].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value))
              {
                struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, value);
              }
            }
            break;
          case "Date":
            struwalkerAttributeDefinition = GetDateAttributeDefinition(struwalkerModel, userAttribute);
            if (integerExists && integerValues.ContainsKey(userAttribute.Key))
            {
              var value = (int)integerValues[userAttribute.Key];
              struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, UnixEpochTime.AddSeconds(value));
            }
            else if (doubleExists && doubleValues.ContainsKey(userAttribute.Key))
            {
              var value = (double)doubleValues[userAttribute.Key];
              struwalkerEntity.SetAttribute(struwalkerAttributeDefinition.Key, UnixEpochTime.AddSeconds((int)value));
            }
            break;
        }
      }
    }

    /// <summary>
    /// These locals hide the instance fields of the same names, so this overload leaves those
    /// fields unchanged.
    /// </summary>
    public void ApplyUserAttributes(Assembly teklaAssembly, AC.Applications.StruWalker.Controls.Assembly struwalkerAssembly, StruWalkerModel struwalkerModel)
    {
      var stringValues = new Hashtable();
      var stringExists = teklaAssembly.GetStringUserProperties(ref stringValues);
      var doubleValues = new Hashtable();
      var doubleExists = teklaAssembly.GetDoubleUserProperties(ref doubleValues);
      var integerValues = new Hashtable();
      var integerExists = teklaAssembly.GetIntegerUserProperties(ref integerValues);

      AC.Applications.StruWalker.Controls.AttributeDefinition struwalkerAttributeDefinition = null;
      foreach (var userAttribute in mUserAttributeDefinitions)
      {
        switch (userAttribute.Value.Item2)
        {
          case "Text":
            struwalkerAttributeDefinition = GetStringAttributeDefinition(struwalkerModel, userAttribute);
            if (stringExists && stringValues.ContainsKey(userAttribute.Key))
            {
              struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, stringValues[userAttribute.Key].ToString());
            }
            else if (doubleExists && doubleValues.ContainsKey(userAttribute.Key))
            {
              var value = (double)doubleValues[userAttribute.Key];
              struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, value.ToString("#0.000"));
            }
            else if (integerExists && integerValues.ContainsKey(userAttribute.Key))
            {
              var value = (int)integerValues[userAttribute.Key];
              struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, value.ToString());
            }
            break;
          case "Integer":
            {
              struwalkerAttributeDefinition = GetIntegerAttributeDefinition(struwalkerModel, userAttribute);
              if (stringExists && stringValues.ContainsKey(userAttribute.Key))
              {
                int value;
                if (int.TryParse(stringValues[userAttribute.Key].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value))
                {
                  struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, value);
                }
              }
              else if (doubleExists && doubleValues.ContainsKey(userAttribute.Key))
              {
                var value = (double)doubleValues[userAttribute.Key];
                struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, (int)value);
              }
              else if (integerExists && integerValues.ContainsKey(userAttribute.Key))
              {
                if (struwalkerAttributeDefinition.DataType == typeof(bool))
                  struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, (int)integerValues[userAttribute.Key] == 0 ? true : false);
                else
                  struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, (int)integerValues[userAttribute.Key]);
              }
            }
            break;
          case "Decimal":
            struwalkerAttributeDefinition = GetDoubleAttributeDefinition(struwalkerModel, userAttribute);
            if (doubleExists && doubleValues.ContainsKey(userAttribute.Key))
            {
              struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, (float)(double)doubleValues[userAttribute.Key]);
            }
            else if (integerExists && integerValues.ContainsKey(userAttribute.Key))
            {
              var value = (int)integerValues[userAttribute.Key];
              struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, (float)value);
            }
            else if (stringExists && stringValues.ContainsKey(userAttribute.Key))
            {
              float value;
              if (float.TryParse(stringValues[userAttribute.Key].ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out value))
              {
                struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, value);
              }
            }
            break;
          case "Date":
            struwalkerAttributeDefinition = GetDateAttributeDefinition(struwalkerModel, userAttribute);
            if (integerExists && integerValues.ContainsKey(userAttribute.Key))
            {
              var value = (int)integerValues[userAttribute.Key];
              struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, UnixEpochTime.AddSeconds(value));
            }
            else if (doubleExists && doubleValues.ContainsKey(userAttribute.Key))
            {
              var value = (double)doubleValues[userAttribute.Key];
              struwalkerAssembly.SetAttribute(struwalkerAttributeDefinition.Key, UnixEpochTime.AddSeconds((int)value));
            }
            break;
        }
      }
    }

    /// <summary>
    /// Looks up a definition by display name, treating null as not found, and otherwise creates a
    /// string-typed user attribute definition. A definition that already has a key keeps it.
    /// </summary>
    private AC.Applications.StruWalker.Controls.AttributeDefinition GetStringUserAttributeDefinition(StruWalkerModel struwalkerModel, KeyValuePair<string, Tuple<string, string>> userAttribute)
    {
      var attributeDefinition = struwalkerModel.GetAttributeDefinitionByName(userAttribute.Value.Item1) ?? struwalkerModel.AddUserAttributeDefinition(userAttribute.Value.Item1, typeof(string));
      if (attributeDefinition.Key == null)
        attributeDefinition.Key = string.Concat("EUA", userAttribute.Value);
      return attributeDefinition;
    }

    /// <summary>
    /// As GetStringUserAttributeDefinition, but a new definition is typed float.
    /// </summary>
    private AC.Applications.StruWalker.Controls.AttributeDefinition GetDoubleUserAttributeDefinition(StruWalkerModel struwalkerModel, KeyValuePair<string, Tuple<string, string>> userAttribute)
    {
      var attributeDefinition = struwalkerModel.GetAttributeDefinitionByName(userAttribute.Value.Item1) ?? struwalkerModel.AddUserAttributeDefinition(userAttribute.Value.Item1, typeof(float));
      if (attributeDefinition.Key == null)
        attributeDefinition.Key = string.Concat("EUA", userAttribute.Value);
      return attributeDefinition;
    }

    /// <summary>
    /// User attribute variant of GetIntegerAttributeDefinition: when no definition with the display
    /// name exists, it makes the same choice of bool, DateTime or int by key set, through
    /// AddUserAttributeDefinition.
    /// </summary>
    private AC.Applications.StruWalker.Controls.AttributeDefinition GetIntegerUserAttributeDefinition(StruWalkerModel struwalkerModel, KeyValuePair<string, Tuple<string, string>> userAttribute)
    {
      var attributeDefinition = struwalkerModel.GetAttributeDefinitionByName(userAttribute.Value.Item1);
      if (attributeDefinition == null)
      {
        // The boolean set is checked before the date set, so a key in both would get a bool
        // definition.
        if (BooleanUserAttributeKeys.Contains(userAttribute.Key))
          attributeDefinition = struwalkerModel.AddUserAttributeDefinition(userAttribute.Value.Item1, typeof(Boolean));
        else if (DateUserAttributeKeys.Contains(userAttribute.Key))
          attributeDefinition = struwalkerModel.AddUserAttributeDefinition(userAttribute.Value.Item1, typeof(DateTime));
        else
          attributeDefinition = struwalkerModel.AddUserAttributeDefinition(userAttribute.Value.Item1, typeof(int));
      }
      if (attributeDefinition.Key == null)
        attributeDefinition.Key = string.Concat("EUA", userAttribute.Value);
      return attributeDefinition;
    }

    /// <summary>
    /// Creates a DateTime user attribute definition when none exists with the display name; an
    /// existing one is returned whatever its type.
    /// </summary>
    private AC.Applications.StruWalker.Controls.AttributeDefinition GetDateUserAttributeDefinition(StruWalkerModel struwalkerModel, KeyValuePair<string, Tuple<string, string>> userAttribute)
    {
      var attributeDefinition = struwalkerModel.GetAttributeDefinitionByName(userAttribute.Value.Item1);
      if (attributeDefinition == null)
        attributeDefinition = struwalkerModel.AddUserAttributeDefinition(userAttribute.Value.Item1, typeof(DateTime));
      if (attributeDefinition.Key == null)
        attributeDefinition.Key = string.Concat("EUA", userAttribute.Value);
      return attributeDefinition;
    }

    /// <summary>
    /// Finds the definition whose name equals the display name, or adds a string definition with
    /// that name. A definition without a key gets the display name as its key; an existing key is
    /// kept.
    /// </summary>
    private AC.Applications.StruWalker.Controls.AttributeDefinition GetStringAttributeDefinition(StruWalkerModel struwalkerModel, KeyValuePair<string, Tuple<string, string>> userAttribute)
    {
      var attributeDefinition = struwalkerModel.GetAttributeDefinitionByName(userAttribute.Value.Item1) ?? struwalkerModel.AddAttributeDefinition(userAttribute.Value.Item1, typeof(string));
      if (attributeDefinition.Key == null)
        attributeDefinition.Key = userAttribute.Value.Item1;
      return attributeDefinition;
    }

    /// <summary>
    /// New Decimal definitions are typed float, not double, which is why the Apply methods narrow
    /// doubles to float.
    /// </summary>
    private AC.Applications.StruWalker.Controls.AttributeDefinition GetDoubleAttributeDefinition(StruWalkerModel struwalkerModel, KeyValuePair<string, Tuple<string, string>> userAttribute)
    {
      var attributeDefinition = struwalkerModel.GetAttributeDefinitionByName(userAttribute.Value.Item1) ?? struwalkerModel.AddAttributeDefinition(userAttribute.Value.Item1, typeof(float));
      if (attributeDefinition.Key == null)
        attributeDefinition.Key = userAttribute.Value.Item1;
      return attributeDefinition;
    }

    /// <summary>
    /// Integer-tagged entries land here. An existing definition with the name is reused as it is,
    /// so its type, not the key sets, decides how values are stored.
    /// </summary>
    private AC.Applications.StruWalker.Controls.AttributeDefinition GetIntegerAttributeDefinition(StruWalkerModel struwalkerModel, KeyValuePair<string, Tuple<string, string>> userAttribute)
    {
      var attributeDefinition = struwalkerModel.GetAttributeDefinitionByName(userAttribute.Value.Item1);
      if (attributeDefinition == null)
      {
        // New definitions are bool for flag keys, DateTime for date keys and int otherwise. For
        // example, SM_ON_SITE is tagged Integer and is in BooleanUserAttributeKeys, so its first
        // lookup creates a bool definition named "On Site".
        if (BooleanUserAttributeKeys.Contains(userAttribute.Key))
          attributeDefinition = struwalkerModel.AddAttributeDefinition(userAttribute.Value.Item1, typeof(Boolean));
        else if (DateUserAttributeKeys.Contains(userAttribute.Key))
          attributeDefinition = struwalkerModel.AddAttributeDefinition(userAttribute.Value.Item1, typeof(DateTime));
        else
          attributeDefinition = struwalkerModel.AddAttributeDefinition(userAttribute.Value.Item1, typeof(int));
      }
      if (attributeDefinition.Key == null)
        attributeDefinition.Key = userAttribute.Value.Item1;
      return attributeDefinition;
    }

    /// <summary>
    /// Date-tagged entries get a DateTime definition, matching the DateTime values the Date cases
    /// set.
    /// </summary>
    private AC.Applications.StruWalker.Controls.AttributeDefinition GetDateAttributeDefinition(StruWalkerModel struwalkerModel, KeyValuePair<string, Tuple<string, string>> userAttribute)
    {
      var attributeDefinition = struwalkerModel.GetAttributeDefinitionByName(userAttribute.Value.Item1);
      if (attributeDefinition == null)
        attributeDefinition = struwalkerModel.AddAttributeDefinition(userAttribute.Value.Item1, typeof(DateTime));
      if (attributeDefinition.Key == null)
        attributeDefinition.Key = userAttribute.Value.Item1;
      return attributeDefinition;
    }

    /// <summary>
    /// Writes values back: for each user attribute entry it finds the StruWalker definition keyed
    /// "EUA" plus the display name, reads the entity's value and writes it to the part under the
    /// Tekla key. Unlike the Apply methods it ignores the type tag, so entries with empty tags are
    /// written too; the definition's DataType picks the conversion.
    /// </summary>
    public void ExtractUserAttributes(Part teklaPart, Entity struwalkerEntity, StruWalkerModel struwalkerModel)
    {
      var definitionKey = string.Empty;
      AC.Applications.StruWalker.Controls.AttributeDefinition struwalkerAttributeDefinition = null;
      foreach (var userAttribute in mUserAttributeDefinitions)
      {
        // Built from the display name, so entries sharing a name, such as the part and assembly
        // "Fabricated By", resolve to the same definition and both keys receive its value.
        definitionKey = string.Concat("EUA", userAttribute.Value.Item1);
        struwalkerAttributeDefinition = struwalkerModel.GetAttributeDefinition(definitionKey);
        // Entries without such a definition are skipped silently.
        if (struwalkerAttributeDefinition == null)
          continue;

        var value = new object();
        // A false result leaves the part's property untouched.
        if (struwalkerEntity.GetAttribute(struwalkerAttributeDefinition, out value))
        {
          // Unboxing needs the stored value to be exactly the definition's type; an int stored
          // under a float definition, for example, throws InvalidCastException. A DataType outside
          // these six writes nothing.
          if (struwalkerAttributeDefinition.DataType == typeof(string))
          {
            teklaPart.SetUserProperty(userAttribute.Key, value.ToString());
          }
          else if (struwalkerAttributeDefinition.DataType == typeof(double))
          {
            teklaPart.SetUserProperty(userAttribute.Key, (double)value);
          }
          else if (struwalkerAttributeDefinition.DataType == typeof(float))
          {
            teklaPart.SetUserProperty(userAttribute.Key, (float)value);
          }
          else if (struwalkerAttributeDefinition.DataType == typeof(int))
          {
            teklaPart.SetUserProperty(userAttribute.Key, (int)value);
          }
          else if (struwalkerAttributeDefinition.DataType == typeof(bool))
          {
            // True is written as 0 and false as 1, as the status plug-in writes them.
            teklaPart.SetUserProperty(userAttribute.Key, (bool)value ? 0 : 1);
          }
          else if (struwalkerAttributeDefinition.DataType == typeof(DateTime))
          {
            var time = (DateTime)value;
            // Seconds since UnixEpochTime. The int cast drops fractions (90.5 s becomes 90), and
            // times before the epoch give negative values.
            var timeDiff = time.Subtract(UnixEpochTime);
            teklaPart.SetUserProperty(userAttribute.Key, (int)timeDiff.TotalSeconds);
          }
        }
      }

    }

    /// <summary>
    /// Assembly version with the same type dispatch and encodings, except that the value is fetched
    /// by the definition's Key rather than by the definition object.
    /// </summary>
    public void ExtractUserAttributes(Assembly teklaAssembly, AC.Applications.StruWalker.Controls.Assembly struwalkerAssembly, StruWalkerModel struwalkerModel)
    {
      var definitionKey = string.Empty;
      AC.Applications.StruWalker.Controls.AttributeDefinition struwalkerAttributeDefinition = null;
      foreach (var userAttribute in mUserAttributeDefinitions)
      {
        definitionKey = string.Concat("EUA", userAttribute.Value.Item1);
        struwalkerAttributeDefinition = struwalkerModel.GetAttributeDefinition(definitionKey);
        if (struwalkerAttributeDefinition == null)
          continue;

        var value = new object();
        if (struwalkerAssembly.GetAttribute(struwalkerAttributeDefinition.Key, out value))
        {
          if (struwalkerAttributeDefinition.DataType == typeof(string))
          {
            teklaAssembly.SetUserProperty(userAttribute.Key, value.ToString());
          }
          else if (struwalkerAttributeDefinition.DataType == typeof(double))
          {
            teklaAssembly.SetUserProperty(userAttribute.Key, (double)value);
          }
          else if (struwalkerAttributeDefinition.DataType == typeof(float))
          {
            teklaAssembly.SetUserProperty(userAttribute.Key, (float)value);
          }
          else if (struwalkerAttributeDefinition.DataType == typeof(int))
          {
            teklaAssembly.SetUserProperty(userAttribute.Key, (int)value);
          }
          else if (struwalkerAttributeDefinition.DataType == typeof(bool))
          {
            // Flags are written as 0 for true and 1 for false, as in the entity overload.
            teklaAssembly.SetUserProperty(userAttribute.Key, (bool)value ? 0 : 1);
          }
          else if (struwalkerAttributeDefinition.DataType == typeof(DateTime))
          {
            var time = (DateTime)value;
            // Whole seconds since UnixEpochTime; the int cast drops the fraction.
            var timeDiff = time.Subtract(UnixEpochTime);
            teklaAssembly.SetUserProperty(userAttribute.Key, (int)timeDiff.TotalSeconds);
          }
        }
      }
    }

    /// <summary>
    /// Copies one status row into part user properties through
    /// BrivorixStatusStatusRolePartAttributeMap, column by column. A DBNull cell leaves the
    /// existing property as it is, and the column's DataType chooses the encoding. It is static and
    /// uses neither definition table.
    /// </summary>
    public static void SetBrivorixRoleAttributes(Part teklaPart, DataRow statusRow)
    {
      foreach (var columnAttributePair in BrivorixStatusStatusRolePartAttributeMap)
      {
        // Indexing by a column name the table lacks throws ArgumentException, so a row missing a
        // mapped column stops the copy partway, after earlier columns have already been written.
        if (statusRow[columnAttributePair.Key] == DBNull.Value)
          continue;

        // Only bool, double, int and DateTime columns get typed writes; other types, such as
        // decimal or long, fall through to text.
        if (statusRow.Table.Columns[columnAttributePair.Key].DataType == typeof(bool))
        {
          // Flag encoding: true becomes 0 and false becomes 1.
          teklaPart.SetUserProperty(columnAttributePair.Value, (bool)statusRow[columnAttributePair.Key] == true ? 0 : 1);
        }
        else if (statusRow.Table.Columns[columnAttributePair.Key].DataType == typeof(double))
        {
          teklaPart.SetUserProperty(columnAttributePair.Value, (double)statusRow[columnAttributePair.Key]);
        }
        else if (statusRow.Table.Columns[columnAttributePair.Key].DataType == typeof(int))
        {
          teklaPart.SetUserProperty(columnAttributePair.Value, (int)statusRow[columnAttributePair.Key]);
        }
        else if (statusRow.Table.Columns[columnAttributePair.Key].DataType == typeof(DateTime))
        {
          // Seconds since UnixEpochTime are written as a double with the fraction kept, unlike
          // ExtractUserAttributes, which casts to int: a time 1.5 days after the epoch gives
          // 129600.0.
          teklaPart.SetUserProperty(columnAttributePair.Value, ((DateTime)statusRow[columnAttributePair.Key]).Subtract(UnixEpochTime).TotalSeconds);
        }
        else
        {
          // The fallback uses the cell's ToString, which for decimal and other numeric types
          // follows the current culture.
          teklaPart.SetUserProperty(columnAttributePair.Value, statusRow[columnAttributePair.Key].ToString());
        }
      }
    }

    /// <summary>
    /// Assembly version driven by BrivorixStatusStatusRoleAssemblyAttributeMap, with the same
    /// DBNull skip, type-based encodings and failure on a missing column.
    /// </summary>
    public static void SetBrivorixRoleAttributes(Assembly teklaAssembly, DataRow statusRow)
    {
      foreach (var columnAttributePair in BrivorixStatusStatusRoleAssemblyAttributeMap)
      {
        if (statusRow[columnAttributePair.Key] == DBNull.Value)
          continue;

        if (statusRow.Table.Columns[columnAttributePair.Key].DataType == typeof(bool))
        {
          teklaAssembly.SetUserProperty(columnAttributePair.Value, (bool)statusRow[columnAttributePair.Key] == true ? 0 : 1);
        }
        else if (statusRow.Table.Columns[columnAttributePair.Key].DataType == typeof(double))
        {
          teklaAssembly.SetUserProperty(columnAttributePair.Value, (double)statusRow[columnAttributePair.Key]);
        }
        else if (statusRow.Table.Columns[columnAttributePair.Key].DataType == typeof(int))
        {
          teklaAssembly.SetUserProperty(columnAttributePair.Value, (int)statusRow[columnAttributePair.Key]);
        }
        else if (statusRow.Table.Columns[columnAttributePair.Key].DataType == typeof(DateTime))
        {
          // Fractional seconds are kept as a double here as well.
          teklaAssembly.SetUserProperty(columnAttributePair.Value, ((DateTime)statusRow[columnAttributePair.Key]).Subtract(UnixEpochTime).TotalSeconds);
        }
        else
        {
          teklaAssembly.SetUserProperty(columnAttributePair.Value, statusRow[columnAttributePair.Key].ToString());
        }
      }
    }
  }
}
