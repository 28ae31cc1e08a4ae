/*
 * Carries form values between the pages and DAL as one flat object, with a group of properties per
 * table or screen. Each DAL method reads just the properties its statement binds and ignores the
 * rest, so a caller fills only the group it needs.
 */
using System;
using System.Web;

public class BAL
{
    //donor butt & stock 
    public string snm { get; set; }
    public string cnm { get; set; }
    public string bg { get; set; }
    /// <summary>
    /// Key of one stock row, matched by delete and updatestock.
    /// </summary>
    public int stid { get; set; }

    //stock
    public int id { get; set; }

    // donor reg
    public int did { get; set; }
    public string dnm { get; set; }
    public string dgn { get; set; }
    public DateTime dbd { get; set; }
    public int dbgid { get; set; }
    public int dsid { get; set; }
    public int dcid { get; set; }
    public string darea { get; set; }
    public string dmo { get; set; }
    public string deid { get; set; }
    /// <summary>
    /// Password as typed. DAL hashes it with deid as the salt source both when registering and when
    /// logging in, so both calls must carry the same e-mail.
    /// </summary>
    public string dpss { get; set; }
    /// <summary>
    /// Approval flag written by insertbb and by updateuser.
    /// </summary>
    public bool status { get; set; }

    // hospital
    public int bid { get; set; }
    public int hid { get; set; }
    public string hnm { get; set; }
    public string hadd { get; set; }
    public int hsid { get; set; }
    public int hcid { get; set; }
    public string hcnm { get; set; }
    public string hno { get; set; }
    public string heid { get; set; }
    public string hpass { get; set; }
    public string hweb { get; set; }
    public bool hstatus { get; set; }

    // patient

    public int pid { get; set; }
    public string pnm { get; set; }
    public string pag { get; set; }
    public string pgn { get; set; }
    public int pbgid { get; set; }
    public string pde { get; set; }
    public string pmo { get; set; }
    public string pmsg { get; set; }
    public int phid { get; set; }

    // BBRegistration
    public int bbid { get; set; }
    public string bnm { get; set; }
    public string bcnm { get; set; }
    public string bstnm { get; set; }
    public int bsid { get; set; }
    public int bcid { get; set; }
    /// <summary>
    /// Shared by two uses: insertbb stores it as the bank's area, while fillbyarea and fillbycity
    /// match it against a donor's Area.
    /// </summary>
    public string barea { get; set; }
    public string bno { get; set; }
    public string beid { get; set; }
    public string bpass { get; set; }

    // stock
    public int stbgid { get; set; }
    public int stcount { get; set; }
    public int stbbid { get; set; }

    // FeedBack
    public string fnm { get; set; }
    public string feid { get; set; }
    public string fmsg { get; set; }

    //  hospital
    public string chkid { get; set; }

    // Admin
    public string adid { get; set; }
    /// <summary>
    /// Bound by loginadmin as given, with no call to hash.
    /// </summary>
    public string adpass { get; set; }

    // Donor Mail
    public int mid { get; set; }
    public string mbbnm { get; set; }
    public string mbbarea { get; set; }
    public string mbbct { get; set; }
    public string mbbst { get; set; }
    public string mbbno { get; set; }
    /// <summary>
    /// Written by updatemail to the Donor_Mail row whose mid matches.
    /// </summary>
    public bool mstatus { get; set; }

    public BAL()
    {
    }
}
