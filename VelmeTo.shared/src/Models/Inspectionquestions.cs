/*
 * Property-only class describing one inspection question: its heading and section grouping, text,
 * question type, sort position and several nullable sbyte flags. It also keeps the created,
 * updated and deleted audit triples.
 */
using System;
using System.Text.Json.Serialization;

namespace VelmeTo.shared.Models;

public partial class Inspectionquestions
{
    public int Id { get; set; }

    public int? Configsid { get; set; }

    public string? Heading { get; set; }

    public string? Section { get; set; }

    public string? Question { get; set; }

    public sbyte? Isnocomment { get; set; }

    public string? Qtype { get; set; }

    /// <summary>
    /// Sortno is nullable, so any ordering by it has to decide where questions without a number
    /// fall.
    /// </summary>
    public int? Sortno { get; set; }

    public sbyte? Issiadateexpires { get; set; }

    public sbyte? Ispatroltime { get; set; }

    public DateTime? Timecreated { get; set; }

    public int? Createdbyuserid { get; set; }

    public string? Createdbypcname { get; set; }

    public DateTime? Timeupdated { get; set; }

    public int? Updatedbyuserid { get; set; }

    public string? Updatedbypcname { get; set; }

    public DateTime? Timedeleted { get; set; }

    public int? Deletedbyuserid { get; set; }

    public string? Deletedbypcname { get; set; }
}
