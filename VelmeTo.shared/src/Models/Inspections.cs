/*
 * Property-only class for one inspection record. It holds the contact, client and inspection type,
 * the inspection date and shift, and signature and photo references. It also carries environment
 * flags, vehicle and fuel readings, and location data. Besides the created, updated and deleted
 * audit triples, it also records who viewed it and when.
 */
using System;
using System.Text.Json.Serialization;

namespace VelmeTo.shared.Models;

public partial class Inspections
{
    public int Id { get; set; }

    public int? Configsid { get; set; }

    public int? Contactid { get; set; }

    public int? Inspectiontype { get; set; }

    public DateOnly? Dateinspection { get; set; }

    public string? Towernoyard { get; set; }

    public string? Details { get; set; }

    /// <summary>
    /// Each S3-prefixed signature int has a matching Time field beside it: S3opssig with
    /// Timeopssig, and S3guardsig with Timeguardsig.
    /// </summary>
    public int? S3opssig { get; set; }

    public DateTime? Timeopssig { get; set; }

    public int? S3guardsig { get; set; }

    public DateTime? Timeguardsig { get; set; }

    public sbyte? Isdayshift { get; set; }

    public int? Useridops { get; set; }

    public DateTime? Timecreated { get; set; }

    public int? Createdbyuserid { get; set; }

    public string? Createdbypcname { get; set; }

    public DateTime? Timeupdated { get; set; }

    public int? Updatedbyuserid { get; set; }

    public string? Updatedbypcname { get; set; }

    public DateTime? Timedeleted { get; set; }

    public int? Deletedbyuserid { get; set; }

    public string? Deletedbypcname { get; set; }

    public sbyte? Isfuelspill { get; set; }

    public sbyte? Islanddamage { get; set; }

    public sbyte? Issiterubbish { get; set; }

    public string? Otherenvironment { get; set; }

    public int? Sitelocationid { get; set; }

    public string? Regno { get; set; }

    /// <summary>
    /// A fourth audit triple, for viewing, kept in the same time, user id and machine name shape as
    /// the others.
    /// </summary>
    public DateTime? Timeviewed { get; set; }

    public int? Viewedbyuserid { get; set; }

    public string? Viewedbypcname { get; set; }

    public int? Clientid { get; set; }

    public int? S3vehicle { get; set; }

    /// <summary>
    /// Five separate nullable ints, Fuel0 to Fuel4, rather than one collection, so each one is read
    /// and written by name.
    /// </summary>
    public int? Fuel0 { get; set; }

    public int? Fuel1 { get; set; }

    public int? Fuel2 { get; set; }

    public int? Fuel3 { get; set; }

    public int? Fuel4 { get; set; }

    public string? Mileage { get; set; }

    public int? S3photoid1 { get; set; }

    public int? S3photoid2 { get; set; }

    /// <summary>
    /// Location is stored three ways side by side: Sitelocationid, this coordinate pair and
    /// Sitelocationfreeformat, each nullable and independent.
    /// </summary>
    public double? Latitude { get; set; }

    public double? Longitude { get; set; }

    public string? Sitelocationfreeformat { get; set; }

    public int? Createdbycontactid { get; set; }
}
