/*
 * Runs each back-end task through DAL against one SQLite database that is built from BloodBank.sql
 * when the class is first used. Every test shares that database, so each test uses its own email
 * addresses and looks rows up by them instead of counting whole tables. The Donor, Hospital and
 * Bank helpers insert a row through DAL and read back its generated id. Assertions on names
 * decoded from ids, such as group 3 being B+, rely on the seed rows in the script.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using Xunit;

// One test for each task of the back end, each through DAL on a database made fresh from src/BloodBank.sql.
public class DALTests
{
    static readonly string cnstr = ConfigurationManager.ConnectionStrings["cnstr"].ConnectionString;

    /// <summary>
    /// Runs once before the first test, not before each one. Deleting the file named by the
    /// connection string's Data Source and replaying the script gives each run an empty database
    /// with only the seed rows. File.Delete does not throw when the file is absent, so a first run
    /// also works.
    /// </summary>
    static DALTests()
    {
        File.Delete(new SqliteConnectionStringBuilder(cnstr).DataSource);
        // The script is read from the output directory, so it must be copied there with the build.
        Run(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BloodBank.sql")));
    }

    static void Run(string sql)
    {
        using (var cn = new SqliteConnection(cnstr))
        {
            cn.Open();
            // The whole script is passed as one command text.
            new SqliteCommand(sql, cn).ExecuteNonQuery();
        }
    }

    static string[] Column(DataTable table, string column)
    {
        // Every cell is turned into a string, so numeric columns are compared as text, for example
        // "9" rather than 9.
        return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
    }

    static BAL NewDonor(string email)
    {
        return new BAL { dnm = "Asha", dgn = "F", dbd = new DateTime(1990, 5, 1), dbgid = 3, dsid = 2, dcid = 5,
            darea = "Kothrud", dmo = "9811111111", deid = email, dpss = "pw", chkid = email };
    }

    static BAL NewHospital(string email)
    {
        return new BAL { hnm = "Civil Hospital", hadd = "Station Road", hsid = 1, hcid = 2, hcnm = "Dr. Mehta",
            hno = "9822222222", heid = email, hpass = "pw", hweb = "civil.example", chkid = email };
    }

    static BAL NewBank(string email)
    {
        return new BAL { bnm = "Red Cross", bcnm = "R. Shah", bsid = 1, bcid = 2, barea = "Adajan", bno = "9833333333",
            beid = email, bpass = "pw", chkid = email };
    }

    static BAL Donor(string email, string area = "Kothrud")
    {
        BAL donor = NewDonor(email);
        donor.darea = area;
        new DAL().insertdata(donor);
        // The new donor's id comes from looking the row up again by email, so each email must be
        // unique.
        donor.did = Convert.ToInt32(new DAL().findverifyid(email).Rows[0]["id"]);
        return donor;
    }

    static BAL Hospital(string email)
    {
        BAL hospital = NewHospital(email);
        new DAL().insertdata1(hospital);
        hospital.hid = Convert.ToInt32(new DAL().checkeidhospital(hospital).Rows[0]["hid"]);
        return hospital;
    }

    static BAL Bank(string email)
    {
        BAL bank = NewBank(email);
        new DAL().insertbb(bank);
        // The bank id is copied into every field that some DAL method reads it from, so the same
        // object works for stock, lookup and approval calls.
        bank.bbid = bank.id = bank.stbbid = bank.bid = new DAL().findbbid(bank);
        return bank;
    }

    [Fact]
    public void LookUpLists_GiveTheGroupsTheStatesAndTheCitiesOfAState()
    {
        DAL dal = new DAL();
        Assert.Equal(new[] { "A+", "A-", "B+", "B-", "AB+", "AB-", "O+", "O-" }, Column(dal.selectbg(), "Blood_Group"));
        Assert.Equal(new[] { "Gujarat", "Maharashtra", "Rajasthan" }, Column(dal.selectstate(), "SName"));
        Assert.Equal(new[] { "Mumbai", "Pune", "Nagpur" }, Column(dal.fillcity(2), "CName"));
    }

    [Fact]
    public void Registration_TakesAnEmailOnlyOnce()
    {
        DAL dal = new DAL();
        // For each kind of account this checks that an unused email is reported as absent by both
        // lookups and is inserted as one row. It then checks that both lookups find it.
        Action<BAL, Func<BAL, int>, Func<BAL, DataTable>, Func<BAL, int>> register = (b, find, check, insert) =>
        {
            Assert.Equal(0, find(b));
            Assert.Equal(0, check(b).Rows.Count);
            Assert.Equal(1, insert(b));
            Assert.Equal(1, find(b));
            Assert.Equal(1, check(b).Rows.Count);
        };
        register(NewDonor("reg@donor"), dal.findemail, dal.checkeiddonor, dal.insertdata);
        register(NewHospital("reg@hospital"), dal.findemailh, dal.checkeidhospital, dal.insertdata1);
        register(NewBank("reg@bank"), dal.findemailbb, dal.checkeid, dal.insertbb);
    }

    [Fact]
    public void Login_FindsARowOnlyWithTheRightPassword()
    {
        DAL dal = new DAL();
        BAL donor = Donor("login@donor"), hospital = Hospital("login@hospital"), bank = Bank("login@bank");
        Run("insert into admin (Email, pwd) values ('login@admin', 'pw')");
        BAL admin = new BAL { adid = "login@admin", adpass = "pw" };
        Func<int[]> login = () => new[] { dal.logindonor(donor).Rows.Count, dal.loginhospital(hospital).Rows.Count,
            dal.loginbb(bank).Rows.Count, dal.loginadmin(admin).Rows.Count };

        Assert.Equal(new[] { 1, 1, 1, 1 }, login());
        object[] stored = { dal.logindonor(donor).Rows[0]["Password"], dal.loginhospital(hospital).Rows[0]["pwd"],
            dal.loginbb(bank).Rows[0]["Pass"] };
        // Logins succeed with "pw" although no stored password equals "pw", so DAL stores the
        // password in a changed form and compares against that. The admin row is inserted directly
        // and is left out of this check.
        Assert.DoesNotContain("pw", stored);
        donor.dpss = hospital.hpass = bank.bpass = admin.adpass = "wrong";
        Assert.Equal(new[] { 0, 0, 0, 0 }, login());
    }

    [Fact]
    public void DonorProfile_IsShownAndUpdated()
    {
        DAL dal = new DAL();
        BAL donor = Donor("profile@donor");
        DataRow shown = dal.filldetails(donor).Rows[0];
        Assert.Equal(new object[] { "Asha", "B+", "Maharashtra", "Pune", new DateTime(1990, 5, 1) },
            new[] { shown["Donor_name"], shown["Blood_Group"], shown["SName"], shown["CName"], shown["DOB"] });

        // The new ids map to the names asserted below: group 8 is O-, state 3 is Rajasthan and
        // city 7 is Jaipur.
        donor.dnm = "Asha Rao"; donor.dbgid = 8; donor.dsid = 3; donor.dcid = 7; donor.darea = "Malviya Nagar";
        Assert.Equal(1, dal.updatedonor(donor));
        DataRow updated = dal.filldetails(donor).Rows[0];
        Assert.Equal(new object[] { "Asha Rao", "O-", "Rajasthan", "Jaipur", "Malviya Nagar" },
            new[] { updated["Donor_name"], updated["Blood_Group"], updated["SName"], updated["CName"], updated["Area"] });
    }

    [Fact]
    public void Stock_IsEnteredListedChangedAndDeleted()
    {
        DAL dal = new DAL();
        BAL bank = Bank("stock@bank");
        bank.stbgid = 4;
        bank.stcount = 3;
        Assert.Equal(0, dal.check(bank).Rows.Count);
        Assert.Equal(1, dal.insertstock(bank));
        // The new row's stid is needed later, because updatestock and delete act on that row.
        bank.stid = Convert.ToInt32(dal.check(bank).Rows[0]["stid"]);
        bank.stbgid = 5;
        // firstupdate adds a second row for group 5 while the group 4 row stays, which gives two
        // rows for the bank.
        Assert.Equal(1, dal.firstupdate(bank));
        Assert.Equal(new[] { "B-", "AB+" }, Column(dal.fillgrid(bank), "Blood_Group"));
        Assert.Equal(2, dal.selectdata().Select("bbid = " + bank.bbid).Length);

        bank.stcount = 9;
        Assert.Equal(1, dal.updatestock(bank));
        // Only the row picked by stid, group 4 (B-), gets count 9. The group 5 row keeps the count
        // of 3 it was given by firstupdate.
        Assert.Equal(new[] { "9", "3" }, Column(dal.fillgrid(bank), "stock_count"));
        Assert.Equal(1, dal.delete(bank));
        Assert.Equal(new[] { "AB+" }, Column(dal.fillgrid(bank), "Blood_Group"));
    }

    [Fact]
    public void BankVerification_MovesABankFromPendingToApproved()
    {
        DAL dal = new DAL();
        BAL bank = Bank("verify@bank");
        // A newly registered bank starts unapproved, so it shows only in the pending list until
        // updateuser saves status true.
        Assert.Contains("verify@bank", Column(dal.selectdata3(), "EId"));
        Assert.DoesNotContain("verify@bank", Column(dal.selectdata2(), "EId"));
        bank.status = true;
        dal.updateuser(bank);
        Assert.DoesNotContain("verify@bank", Column(dal.selectdata3(), "EId"));
        Assert.Contains("verify@bank", Column(dal.selectdata2(), "EId"));
    }

    [Fact]
    public void HospitalVerification_MovesANewHospitalFromPendingToApproved()
    {
        DAL dal = new DAL();
        BAL hospital = Hospital("verify@hospital");
        // selectdatahp2 is the pending list and selectdatahp the approved one. hstatus true moves
        // the hospital from the first to the second.
        Assert.Contains("verify@hospital", Column(dal.selectdatahp2(), "email"));
        Assert.DoesNotContain("verify@hospital", Column(dal.selectdatahp(), "email"));
        hospital.hstatus = true;
        dal.updatehospst(hospital);
        Assert.DoesNotContain("verify@hospital", Column(dal.selectdatahp2(), "email"));
        Assert.Contains("verify@hospital", Column(dal.selectdatahp(), "email"));
    }

    [Fact]
    public void Feedback_IsSentAndRead()
    {
        DAL dal = new DAL();
        Assert.Equal(1, dal.insertfback(new BAL { fnm = "Kiran", feid = "kiran@feedback", fmsg = "Thank you" }));
        DataRow read = dal.fillfb().Select("Email = 'kiran@feedback'").Single();
        Assert.Equal(new object[] { "Kiran", "Thank you" }, new[] { read["Name"], read["Message"] });
    }

    [Fact]
    public void PatientNeed_IsListedByGroupWithTheHospital()
    {
        DAL dal = new DAL();
        BAL hospital = Hospital("patient@hospital");
        BAL patient = new BAL { pnm = "Ravi", pag = "40", pgn = "M", pbgid = 6, pde = "Surgery", pmo = "9844444444",
            pmsg = "Urgent", phid = hospital.hid };
        Assert.Equal(1, dal.insertdata2(patient));
        // Single() throws if any other patient of group 6 exists. It relies on this being the only
        // test that adds a patient of that group.
        DataRow listed = dal.fillpgrid(patient).Rows.Cast<DataRow>().Single();
        Assert.Equal(new object[] { "Ravi", "AB-", hospital.hid }, new[] { listed["pname"], listed["Blood_Group"], listed["hid"] });
        DataRow at = dal.findinhp(patient).Rows[0];
        // The hospital was registered with state 1 and city 2, which the seed rows name Gujarat
        // and Surat.
        Assert.Equal(new object[] { "Civil Hospital", "Surat", "Gujarat" }, new[] { at["hname"], at["CName"], at["SName"] });
    }

    [Fact]
    public void BankSearch_ListsOnlyBanksWithStockOfTheGroup()
    {
        DAL dal = new DAL();
        BAL stocked = Bank("search@stocked"), empty = Bank("search@empty");
        stocked.stbgid = empty.stbgid = 7;
        stocked.stcount = 4;
        dal.insertstock(stocked);
        // The second bank gets a stock row for group 7 without a count being set. The search must
        // leave it out and list only the stocked bank.
        dal.insertstock(empty);
        Assert.Equal(new[] { "search@stocked" }, Column(dal.fillbbgrid(new BAL { pbgid = 7 }), "EId"));

        DataRow details = dal.findinbb(stocked).Rows[0];
        Assert.Equal(new object[] { "Red Cross", "9833333333", "Surat" }, new[] { details["Name"], details["C_No"], details["CName"] });
        Assert.Equal("Adajan", dal.findbarea(stocked).Rows[0]["Area"]);
        Assert.Equal("search@stocked", dal.findeid(stocked).Rows[0]["EId"]);
    }

    [Fact]
    public void DonorSearch_ListsDonorsOfAGroupInAnArea()
    {
        DAL dal = new DAL();
        BAL donor = Donor("search@donor", "Baner");
        Donor("search@elsewhere", "Aundh");
        // The search object carries the group in dbgid and the area in barea. Both lists must
        // contain only the donor in Baner, not the group 3 donor in Aundh.
        BAL search = new BAL { dbgid = 3, barea = "Baner" };
        Assert.Equal(new[] { "search@donor" }, Column(dal.fillbyarea(search), "Email_Id"));
        Assert.Equal(new[] { "search@donor" }, Column(dal.fillbycity(search), "Email_Id"));
        DataRow contact = dal.finddeidd(donor).Rows[0];
        Assert.Equal(new object[] { "search@donor", "9811111111" }, new[] { contact["Email_Id"], contact["Mo_No"] });
    }

    [Fact]
    public void DonorMail_IsSentAndLeavesTheUnreadListWhenRead()
    {
        DAL dal = new DAL();
        BAL donor = Donor("mail@donor");
        donor.mbbnm = "Red Cross"; donor.mbbarea = "Adajan"; donor.mbbct = "Surat"; donor.mbbst = "Gujarat"; donor.mbbno = "98";
        dal.mailtable(donor);
        DataRow unread = dal.fillmail(donor).Rows.Cast<DataRow>().Single();
        Assert.Equal(new object[] { "Red Cross", "Surat" }, new[] { unread["mbbname"], unread["mbbcity"] });
        // The mail's mid is taken from the unread row so that updatemail marks that message. After
        // that, fillmail lists no unread mail for the donor.
        donor.mid = Convert.ToInt32(unread["mid"]);
        donor.mstatus = true;
        Assert.Equal(1, dal.updatemail(donor));
        Assert.Equal(0, dal.fillmail(donor).Rows.Count);
    }
}
