/*
 * Two property-only entity classes. Userdetails holds a user account row: login, contact and
 * permission fields, plus audit fields. VApilogins holds a narrower login-oriented subset of the
 * same fields. Neither class has behaviour; they only carry values.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace VelmeTo.shared.Models;

public partial class Userdetails
{
    public int Id { get; set; }

    public int? Configsid { get; set; }

    public string? Uname { get; set; }

    public string? Password { get; set; }

    public string? Pincode { get; set; }

    public string? Fullname { get; set; }

    public string? Email { get; set; }

    public string? Initials { get; set; }

    /// <summary>
    /// The Is-prefixed flags are nullable sbyte rather than bool, so code must compare them against
    /// numeric values and handle null on its own.
    /// </summary>
    public sbyte? Isadmin { get; set; }

    public sbyte? Istabletonly { get; set; }

    public DateTime? Timecreated { get; set; }

    public int? Createdbyuserid { get; set; }

    public string? Createdbypcname { get; set; }

    public DateTime? Timeupdated { get; set; }

    public string? Updatedbypcname { get; set; }

    public int? Updatedbyuserid { get; set; }

    public DateTime? Timedeleted { get; set; }

    public int? Deletedbyuserid { get; set; }

    public string? Deletedbypcname { get; set; }

    public int? S3emailsigid { get; set; }

    public sbyte? Isaccesshr { get; set; }

    public sbyte? Isaccessincidents { get; set; }

    public sbyte? Isapproveincidents { get; set; }

    public string? Refreshtoken { get; set; }

    public int? Chartcolor { get; set; }

    public string? Role { get; set; }

    /// <summary>
    /// Unlike the other Is-prefixed flags, Isdisabled is declared as a nullable int.
    /// </summary>
    public int? Isdisabled { get; set; }
}




public partial class VApilogins
{
    /// <summary>
    /// Userdetailid is the only non-nullable member of this class; every other field may be null.
    /// </summary>
    public int Userdetailid { get; set; }

    public string? Email { get; set; }

    public string? Password { get; set; }

    public string? Fullname { get; set; }

    public string? Role { get; set; }

    public string? Refreshtoken { get; set; }

}
