/*
 * Runs every SQL Server read and write the site needs through one connection built from the cnstr
 * connection string. Each public method takes its inputs from a BAL object or a plain string and
 * binds them as parameters to a fresh command or adapter. It then opens the connection, executes,
 * and closes the connection in a finally block so a failing statement does not leave it open.
 * Queries come back as a DataTable, writes as the affected-row count from ExecuteNonQuery, and a
 * few lookups as a row count or an id. The connection and the command, adapter and table fields
 * are shared by all methods of an instance, so calls on one instance must not overlap.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

public class DAL
{
    /// <summary>
    /// Opened and closed around each call. A second Open while it is still open throws
    /// InvalidOperationException, which is why one instance cannot run two methods at once.
    /// </summary>
    SqlConnection cn;
    /// <summary>
    /// Reassigned by every write method, so it only describes the last command run.
    /// </summary>
    SqlCommand cmd;
    SqlDataAdapter da;
    /// <summary>
    /// Each query method replaces this with a new table and returns that reference. A later call on
    /// the same instance does not touch a table already returned.
    /// </summary>
    DataTable dt;
    DataSet ds;
    public DAL()
	{
        // The connection string is read once here. If cnstr is absent from the configuration, the
        // indexer yields null and ToString throws, so construction fails before any query.
        cn = new SqlConnection(ConfigurationManager.ConnectionStrings["cnstr"].ToString());
	}

    // donor, hospital and blood bank passwords are stored and compared as PBKDF2 hashes,
    // salted with the account's e-mail in lower case, as SQL Server matches e-mails regardless of case
    static string hash(string password, string email)
    {
        // The salt is the 32-byte SHA-256 digest of the lower-cased e-mail. Two accounts with the
        // same password therefore get different hashes, while two spellings of one address that
        // differ only in case share a salt. A null e-mail or password throws here before any SQL
        // runs.
        byte[] salt = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(email.ToLowerInvariant()));
        // PBKDF2 with HMAC-SHA256 and 100000 iterations. Changing the iteration count, the
        // algorithm or the salt rule makes every stored password stop matching at login.
        using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password, salt, 100000, HashAlgorithmName.SHA256))
        {
            // The 32 derived bytes encode to a 44-character Base64 string: 11 groups of four
            // characters, the last padded with one '='. The password columns must be able to hold
            // that length.
            return Convert.ToBase64String(kdf.GetBytes(32));
        }
    }

    //donor butt & stock search
    public DataTable selectbg()
    {
        // Loads the whole BloodGroup table with no filter.
        da = new SqlDataAdapter("select * from BloodGroup", cn);
        dt = new DataTable();
        // Opening the connection before Fill makes Fill leave it open; otherwise Fill would open
        // and close it itself. The finally block closes it even when Fill throws. Open sits
        // outside the try, so a failed Open skips the Close.
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }
    public DataTable selectstate()
    {
        da = new SqlDataAdapter("select * from State", cn);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // fill stock.aspx
    public DataTable fillcity(int id)
    {
        // Returns only the cities whose sid equals the given state id; an unknown id gives an
        // empty table.
        da = new SqlDataAdapter("select * from City where sid=@sid", cn);
        da.SelectCommand.Parameters.AddWithValue("@sid", id);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // stock
    public DataTable selectdata()
    {
        // The inner joins drop any stock row whose bgid or bbid has no match. Only the stock
        // columns plus Blood_Group are returned, even though BBRegistration is joined.
        da = new SqlDataAdapter("select S.*,B.Blood_Group from stock as S inner join BloodGroup B on S.bgid=b.bgid inner join BBRegistration as BB on S.bbid=BB.bbid", cn);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // Donor Registation
    public int insertdata(BAL b1)
    {
        cmd = new SqlCommand();
        // New donors are inserted with approve set to 0.
        cmd.CommandText = "insert into donor_reg(Donor_name,Gender,DOB,bgid,sid,cid,Area,Mo_No,Email_Id,Password,approve) values(@Donor_name,@Gender,@DOB,@bgid,@sid,@cid,@area,@Mo,@Email_Id,@Password,@approve)";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@Donor_name", b1.dnm);
        cmd.Parameters.AddWithValue("@Gender", b1.dgn);
        cmd.Parameters.AddWithValue("@DOB", b1.dbd);
        cmd.Parameters.AddWithValue("@bgid", b1.dbgid);
        cmd.Parameters.AddWithValue("@sid", b1.dsid);
        cmd.Parameters.AddWithValue("@cid", b1.dcid);
        cmd.Parameters.AddWithValue("@area", b1.darea);
        cmd.Parameters.AddWithValue("@Mo", b1.dmo);
        cmd.Parameters.AddWithValue("@Email_Id", b1.deid);
        // The password is stored only as hash(password, e-mail). logindonor rebuilds the same
        // value from the typed e-mail, so the salt input here must be the address the donor logs
        // in with.
        cmd.Parameters.AddWithValue("@password", hash(b1.dpss, b1.deid));
        cmd.Parameters.AddWithValue("@approve", 0);
        cmd.Connection = cn;
        cn.Open();
        try
        {
            // Returns the number of rows affected, 1 on success. A constraint violation surfaces
            // as SqlException, after finally has closed the connection.
            return cmd.ExecuteNonQuery();
        }
        finally
        {
            cn.Close();
        }
    }

    //Hospital
    public int insertdata1(BAL b1)
    {
        cmd = new SqlCommand();
        cmd.CommandText = "insert into hospital (hname,address,sid,cid,c_person,number,email,pwd,website) values (@hname,@add,@sid,@cid,@cp,@num,@email,@pwd,@web)";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@hname", b1.hnm);
        cmd.Parameters.AddWithValue("@add", b1.hadd);
        cmd.Parameters.AddWithValue("@sid", b1.hsid);
        cmd.Parameters.AddWithValue("@cid", b1.hcid);
        cmd.Parameters.AddWithValue("@cp", b1.hcnm);
        cmd.Parameters.AddWithValue("@num", b1.hno);
        cmd.Parameters.AddWithValue("@email", b1.heid);
        // Hashed with heid as the salt source, the same input loginhospital uses.
        cmd.Parameters.AddWithValue("@pwd", hash(b1.hpass, b1.heid));
        cmd.Parameters.AddWithValue("@web", b1.hweb);
        cmd.Connection = cn;
        cn.Open();
        try
        {
            return cmd.ExecuteNonQuery();
        }
        finally
        {
            cn.Close();
        }
    }

    //Patient
    public int insertdata2(BAL b1)
    {
        cmd = new SqlCommand();
        cmd.CommandText = "insert into patient (pname,age,gender,bgid,pd,MoNo,msg,hid) values (@pname,@age,@gender,@bg,@pd,@MoNo,@msg,@hid)";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@pname", b1.pnm);
        cmd.Parameters.AddWithValue("@age", b1.pag);
        cmd.Parameters.AddWithValue("@gender", b1.pgn);
        cmd.Parameters.AddWithValue("@bg", b1.pbgid);
        cmd.Parameters.AddWithValue("@pd", b1.pde);
        cmd.Parameters.AddWithValue("@MoNo", b1.pmo);
        cmd.Parameters.AddWithValue("@msg", b1.pmsg);
        // Links the patient to a hospital; findinhp later looks up that hospital by the same
        // value.
        cmd.Parameters.AddWithValue("@hid", b1.phid);
        cmd.Connection = cn;
        cn.Open();
        try
        {
            return cmd.ExecuteNonQuery();
        }
        finally
        {
            cn.Close();
        }
    }

    // BBRegistration
    public int insertbb(BAL b1)
    {
        cmd = new SqlCommand();
        cmd.CommandText = "insert into BBRegistration (Name,P_Name,sid,cid,Area,C_No,EId,Pass,status) values (@bnm,@bcnm,@sid,@cid,@barea,@bno,@beid,@bpass,@status)";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@bnm", b1.bnm);
        cmd.Parameters.AddWithValue("@bcnm", b1.bcnm);
        cmd.Parameters.AddWithValue("@sid", b1.bsid);
        cmd.Parameters.AddWithValue("@cid", b1.bcid);
        cmd.Parameters.AddWithValue("@barea", b1.barea);
        cmd.Parameters.AddWithValue("@bno", b1.bno);
        cmd.Parameters.AddWithValue("@beid", b1.beid);
        // Hashed with beid, the same input loginbb uses.
        cmd.Parameters.AddWithValue("@bpass", hash(b1.bpass, b1.beid));
        // The initial approval flag comes from the caller; selectdata2 and selectdata3 later split
        // banks by this column.
        cmd.Parameters.AddWithValue("@status", b1.status);
        cmd.Connection = cn;
        cn.Open();
        try
        {
            return cmd.ExecuteNonQuery();
        }
        finally
        {
            cn.Close();
        }
    }

    // stock
    public int insertstock(BAL b1)
    {
        cmd = new SqlCommand();
        // Adds a new row on each call and does not look for an existing bank and group pair; check
        // reports whether such a row exists.
        cmd.CommandText = "insert into stock (bgid,bbid,stock_count) values (@bgid,@bbid,@stcount)";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@bgid", b1.stbgid);
        cmd.Parameters.AddWithValue("@bbid", b1.stbbid);
        cmd.Parameters.AddWithValue("@stcount", b1.stcount);
        cmd.Connection = cn;
        cn.Open();
        try
        {
            return cmd.ExecuteNonQuery();
        }
        finally
        {
            cn.Close();
        }
    }

    // Feedback
    public int insertfback(BAL b1)
    {
        cmd = new SqlCommand();
        // Stores the feedback as given; fillfb later returns all of it.
        cmd.CommandText = "insert into FeedBack (Name,Email,Message) values (@nm,@email,@msg)";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@nm", b1.fnm);
        cmd.Parameters.AddWithValue("@email", b1.feid);
        cmd.Parameters.AddWithValue("@msg", b1.fmsg);
        cmd.Connection = cn;
        cn.Open();
        try
        {
            return cmd.ExecuteNonQuery();
        }
        finally
        {
            cn.Close();
        }
    }

    // Login methods

    // BBRegistration
    public DataTable loginbb(BAL b1)
    {
        // An empty table means no bank has this e-mail and password hash. The query does not
        // filter on status, so a match is returned whatever its approval value.
        da = new SqlDataAdapter("select * from BBRegistration where EId=@beid and Pass=@bpass", cn);
        da.SelectCommand.Parameters.AddWithValue("@beid", b1.beid);
        da.SelectCommand.Parameters.AddWithValue("@bpass", hash(b1.bpass, b1.beid));
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // Donor
    public DataTable logindonor(BAL b1)
    {
        // Donors follow the same scheme: the password is hashed with the typed e-mail before
        // comparison, and approve is not part of the filter.
        da = new SqlDataAdapter("select * from donor_reg where Email_Id=@deid and Password=@dpass", cn);
        da.SelectCommand.Parameters.AddWithValue("@deid", b1.deid);
        da.SelectCommand.Parameters.AddWithValue("@dpass", hash(b1.dpss, b1.deid));
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // hospital
    public DataTable loginhospital(BAL b1)
    {
        // Hospital login. A match returns the full hospital row, including status, which the query
        // does not filter on.
        da = new SqlDataAdapter("select * from hospital where email=@heid and pwd=@hpass", cn);
        da.SelectCommand.Parameters.AddWithValue("@heid", b1.heid);
        da.SelectCommand.Parameters.AddWithValue("@hpass", hash(b1.hpass, b1.heid));
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // stock

    // delete
    public int delete(BAL b1)
    {
        cmd = new SqlCommand();
        // Deletes one stock entry by stid and returns 0 when nothing matched.
        cmd.CommandText = "delete from stock where stid=@id";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@id", b1.stid);
        cmd.Connection = cn;
        cn.Open();
        try
        {
            return cmd.ExecuteNonQuery();
        }
        finally
        {
            cn.Close();
        }
    }

    // fill grid
    public DataTable fillgrid(BAL b)
    {
        // stid is selected so each grid row can be passed back to delete or updatestock. The table
        // is created before the parameter is added, an order that does not matter since nothing
        // runs until Fill.
        da = new SqlDataAdapter("SELECT B.Blood_Group,S.stock_count,S.stid FROM stock AS S INNER JOIN BloodGroup AS B ON S.bgid = B.bgid where S.bbid=@bbid", cn);
        dt = new DataTable();
        da.SelectCommand.Parameters.AddWithValue("@bbid", b.stbbid);
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }
    
    //update
    public int updatestock(BAL b)
    {
        // An UPDATE is placed in the adapter's SelectCommand and run with ExecuteNonQuery instead
        // of Fill. The return is the affected row count, 0 for an unknown stid. The new count
        // replaces the stored one rather than adding to it; for example, 5 stored and 3 sent
        // leaves 3.
        da = new SqlDataAdapter("update stock set stock_count=@stcount where stid=@stid", cn);
        da.SelectCommand.Parameters.AddWithValue("@stcount",b.stcount);
        da.SelectCommand.Parameters.AddWithValue("@stid", b.stid);
        cn.Open();
        try
        {
            return da.SelectCommand.ExecuteNonQuery();
        }
        finally
        {
            cn.Close();
        }

    }
    // check
    public DataTable check(BAL b)
    {
        // An empty result means the bank has no stock row yet for this blood group. The caller can
        // then add one through insertstock or firstupdate, or otherwise change the existing row
        // through updatestock.
        da = new SqlDataAdapter("select * from stock where bbid=@bbid and bgid=@bgid ", cn);
        da.SelectCommand.Parameters.AddWithValue("@bgid",b.stbgid);
        da.SelectCommand.Parameters.AddWithValue("@bbid",b.stbbid);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // findbbid
    public int findbbid(BAL b)
    {
        // Looks up a blood bank by its login e-mail.
        da = new SqlDataAdapter("select * from BBRegistration where EId=@eid ", cn);
        dt = new DataTable();
        da.SelectCommand.Parameters.AddWithValue("@eid", b.beid);
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        // Returns the first column of the first row, so the result relies on BBRegistration's
        // column order. An unknown e-mail leaves the table empty, and this line then throws
        // IndexOutOfRangeException.
        return Convert.ToInt32(dt.Rows[0][0]);
    }

    //first update
    public int firstupdate(BAL b1)
    {
        cmd = new SqlCommand();
        // Same statement and parameters as insertstock.
        cmd.CommandText = "insert into stock (bgid,bbid,stock_count) values (@bgid,@bbid,@stcount)";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@bgid", b1.stbgid);
        cmd.Parameters.AddWithValue("@bbid", b1.stbbid);
        cmd.Parameters.AddWithValue("@stcount", b1.stcount);
        cmd.Connection = cn;
        cn.Open();
        try
        {
            return cmd.ExecuteNonQuery();
        }
        finally
        {
            cn.Close();
        }
    }

    // Blood bank verification

    //true id
    public DataTable selectdata2()
    {
        // The parameter is the string "True". When status is a bit column, SQL Server converts it
        // to 1, so this lists banks with status set, together with their state and city names.
        da = new SqlDataAdapter("select R.*,S.SName,C.CName from BBRegistration as R inner join State as S on R.sid=S.sid inner join City as C on R.cid=C.cid where R.status=@True", cn);
        da.SelectCommand.Parameters.AddWithValue("@True", "True");
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }
    // false id
    public DataTable selectdata3()
    {
        // Same query with "False", giving banks whose status is 0. The inner joins hide any bank
        // whose state or city row is missing.
        da = new SqlDataAdapter("select R.*,S.SName,C.CName from BBRegistration as R inner join State as S on R.sid=S.sid inner join City as C on R.cid=C.cid where R.status=@False", cn);
        da.SelectCommand.Parameters.AddWithValue("@False", "False");
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }
    // update 
    public void updateuser(BAL b)
    {
        // b.id is the bbid of the bank to change, not a stock id. Nothing is returned, so the
        // caller cannot tell whether a row matched.
        da = new SqlDataAdapter("update BBRegistration set status=@status where bbid=@id", cn);
        da.SelectCommand.Parameters.AddWithValue("@status", b.status);
        da.SelectCommand.Parameters.AddWithValue("@id", b.id);
        cn.Open();
        try
        {
            da.SelectCommand.ExecuteNonQuery();
        }
        finally
        {
            cn.Close();
        }
    }

    // find Email
    public DataTable findeid(BAL b)
    {
        // The parameter is named @eid but carries b.bid, a blood bank id. It returns that bank's
        // e-mail and location.
        da = new SqlDataAdapter("select BB.EId,BB.Area,C.CName,S.SName from BBRegistration as BB inner join State as S on BB.sid=S.sid inner join City as C on BB.cid=C.cid where BB.bbid=@eid", cn);
        da.SelectCommand.Parameters.AddWithValue("@eid",b.bid);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // find in hospital
    public DataTable findinhp(BAL b)
    {
        // Returns the address, name, number and location of the hospital whose hid equals the
        // patient's phid.
        da = new SqlDataAdapter("select BB.address,BB.hname,BB.number,C.CName,S.SName from hospital as BB inner join State as S on BB.sid=S.sid inner join City as C on BB.cid=C.cid where hid=@hid",cn);
        da.SelectCommand.Parameters.AddWithValue("@hid",b.phid);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    //fill pgrid
    public DataTable fillpgrid(BAL b1)
    {
        // Returns patients needing the blood group in pbgid. bgid appears twice in the result,
        // once from P.* and once from B.
        da = new SqlDataAdapter("select P.*,B.bgid , B.Blood_Group from patient as P inner join BloodGroup as B on P.bgid=B.bgid where P.bgid=@bgid",cn);
        da.SelectCommand.Parameters.AddWithValue("@bgid",b1.pbgid);
        dt =new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
     }  

    // fillbbrid
    public DataTable fillbbgrid(BAL b1)
    {
        // Returns banks holding the group in pbgid with a positive count. Because @z is 0, a row
        // with stock_count 0 is left out while a row with 1 is shown.
        da = new SqlDataAdapter("select S.*, B.Name,B.EId,BP.bgid,BP.Blood_Group from stock as S inner join BBRegistration as B on S.bbid=B.bbid inner join BloodGroup as BP on S.bgid=BP.bgid where S.bgid=@bgid and S.stock_count>@z",cn);
        da.SelectCommand.Parameters.AddWithValue("@bgid",b1.pbgid);
        da.SelectCommand.Parameters.AddWithValue("@z", 0);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // fill by area
    public DataTable fillbyarea(BAL b)
    {
        // Returns donors of group dbgid whose Area equals barea. The area is compared as a whole
        // value, so part of an area name matches nothing.
        da = new SqlDataAdapter("select B.Blood_Group,C.CName, D.Donor_name,D.gender,D.Area,D.Email_Id,D.id from BloodGroup as B inner join donor_reg as D on D.bgid=B.bgid inner join City as C on D.cid=C.cid where D.bgid=@bgid and D.Area=@barea",cn);
        da.SelectCommand.Parameters.AddWithValue("@bgid",b.dbgid);
        da.SelectCommand.Parameters.AddWithValue("@barea", b.barea);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // Find Email Address
    public DataTable finddeidd(BAL b)
    {
        // Returns the contact e-mail and mobile number of one donor, found by id.
        da = new SqlDataAdapter("select Email_Id,Mo_No from donor_reg where id=@did", cn);
        da.SelectCommand.Parameters.AddWithValue("@did", b.did);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // find area
    public DataTable findbarea(BAL b)
    {
        // Returns the location of one bank, found by bbid.
        da = new SqlDataAdapter("select BB.Area,C.CName,S.SName from BBRegistration as BB inner join State as S on BB.sid=S.sid inner join City as C on BB.cid=C.cid where BB.bbid=@bbid",cn);
        da.SelectCommand.Parameters.AddWithValue("@bbid",b.bbid);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // fill by city
    public DataTable fillbycity(BAL b)
    {
        // Identical statement and parameters to fillbyarea. The filter is on blood group and donor
        // Area, and the city appears only as a returned column.
        da = new SqlDataAdapter("select B.Blood_Group,C.CName, D.Donor_name,D.gender,D.Area,D.Email_Id,D.id from BloodGroup as B inner join donor_reg as D on D.bgid=B.bgid inner join City as C on D.cid=C.cid where D.bgid=@bgid and D.Area=@barea",cn);
        da.SelectCommand.Parameters.AddWithValue("@bgid",b.dbgid);
        da.SelectCommand.Parameters.AddWithValue("@barea", b.barea);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // select hostipal verifiaction
    // True
    public DataTable selectdatahp()
    {
        // Lists hospitals with status set, plus state and city names, using the same string
        // comparison as selectdata2.
        da = new SqlDataAdapter("select H.*,S.SName,C.CName from hospital as H inner join State as S on H.sid = S.sid inner join City as C on H.cid=C.cid where H.status=@True",cn);
        da.SelectCommand.Parameters.AddWithValue("@True", "True");
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }  

    //update hosp
    public void updatehospst(BAL b)
    {
        // hstatus is bound as a bool and written to the hospital keyed by hid. No row count is
        // returned.
        da = new SqlDataAdapter("update hospital set status=@status where hid=@id",cn);
        da.SelectCommand.Parameters.AddWithValue("@status",b.hstatus);
        da.SelectCommand.Parameters.AddWithValue("@id", b.hid);
        cn.Open();
        try
        {
            da.SelectCommand.ExecuteNonQuery();
        }
        finally
        {
            cn.Close();
        }
    }

    // False
    public DataTable selectdatahp2()
    {
        // Lists hospitals whose status compares equal to "False".
        da = new SqlDataAdapter("select H.*,S.SName,C.CName from hospital as H inner join State as S on H.sid = S.sid inner join City as C on H.cid=C.cid where H.status=@False",cn);
        da.SelectCommand.Parameters.AddWithValue("@False", "False");
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // check email Id
    public DataTable checkeid(BAL b)
    {
        // Returns any bank already registered under chkid; a non-empty table means the e-mail is
        // taken.
        da = new SqlDataAdapter("select * from BBRegistration where EId=@eid",cn);
        dt = new DataTable();
        da.SelectCommand.Parameters.AddWithValue("@eid",b.chkid);
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }
    //donor
    public DataTable checkeiddonor(BAL b)
    {
        // Same check against donor_reg.Email_Id.
        da = new SqlDataAdapter("select * from donor_reg where Email_Id=@eid",cn);
        dt = new DataTable();
        da.SelectCommand.Parameters.AddWithValue("@eid", b.chkid);
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }
    //hospital
    public DataTable checkeidhospital(BAL b)
    {
        // Same check against hospital.email.
        da = new SqlDataAdapter("select * from hospital where email=@eid",cn);
        dt = new DataTable();
        da.SelectCommand.Parameters.AddWithValue("@eid", b.chkid);
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }
    
    // fill feedback
    public DataTable fillfb()
    {
        // Returns every feedback row, unfiltered.
        da = new SqlDataAdapter("select * from FeedBack", cn);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // admin login
    public DataTable loginadmin(BAL b)
    {
        // The admin password in adpass is compared unchanged, with no call to hash, so a match
        // needs the column to hold it exactly as typed.
        da = new SqlDataAdapter("select * from admin where Email=@heid and pwd=@hpass",cn);
        da.SelectCommand.Parameters.AddWithValue("@heid",b.adid);
        da.SelectCommand.Parameters.AddWithValue("@hpass",b.adpass);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // find email
    public int findemail(BAL b)
    {
        // Returns how many donors use deid; 0 means the address is free.
        da = new SqlDataAdapter("select * from donor_reg where Email_Id=@eid", cn);
        da.SelectCommand.Parameters.AddWithValue("@eid", b.deid);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt.Rows.Count;
    }
    //hospital email
    public int findemailh(BAL b)
    {
        // Hospital counterpart, using heid.
        da = new SqlDataAdapter("select * from hospital where email=@eid",cn);
        da.SelectCommand.Parameters.AddWithValue("@eid",b.heid);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt.Rows.Count;
    }
    //blood bank email
    public int findemailbb(BAL b)
    {
        // Blood bank counterpart, using beid.
        da = new SqlDataAdapter("select * from BBRegistration where EId=@eid",cn);
        da.SelectCommand.Parameters.AddWithValue("@eid",b.beid);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt.Rows.Count;
    }

    // To verify
    public DataTable findverifyid(string emailid)
    {
        // Takes the e-mail as a plain string rather than a BAL object and returns only the id
        // column.
        da = new SqlDataAdapter("Select id from donor_reg where Email_Id=@eid", cn);
        da.SelectCommand.Parameters.AddWithValue("@eid", emailid);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // Donor find details
    public DataTable filldetails(BAL b)
    {
        // Returns the full donor record plus blood group, state and city names. The inner joins
        // return nothing if any of those lookups is missing.
        da = new SqlDataAdapter("select D.*,B.Blood_Group,S.SName,C.CName from donor_reg as D inner join BloodGroup as B on D.bgid=B.bgid inner join State as S on D.sid=S.sid inner join City as C on D.cid=C.cid where D.id=@id",cn);
        da.SelectCommand.Parameters.AddWithValue("@id",b.did);
        dt =new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // Update in Donor
    public int updatedonor(BAL b)
    {
        cmd=new SqlCommand();
        // E-mail and password are left out, so the stored hash, which is salted from the e-mail,
        // still matches at login after an update.
        cmd.CommandText= "update donor_reg set Donor_name=@nm,bgid=@bgid,sid=@sid,cid=@cid,Area=@area,Mo_No=@no where id=@id";
        cmd.CommandType=CommandType.Text;
        cmd.Parameters.AddWithValue("@nm",b.dnm);
        cmd.Parameters.AddWithValue("@bgid",b.dbgid);
        cmd.Parameters.AddWithValue("@sid",b.dsid);
        cmd.Parameters.AddWithValue("@cid",b.dcid);
        cmd.Parameters.AddWithValue("@area",b.darea);
        cmd.Parameters.AddWithValue("@no",b.dmo);
        cmd.Parameters.AddWithValue("@id",b.did);
        cmd.Connection =cn;
        cn.Open();
        try
        {
            return cmd.ExecuteNonQuery();
        }
        finally
        {
            cn.Close();
        }
    }

    // find blood bank
    public DataTable findinbb(BAL b)
    {
        // Returns a bank's name, area, contact number and location, found by bbid.
        da = new SqlDataAdapter("select BB.Name,BB.Area,BB.C_No,S.SName,C.CName from BBRegistration as BB inner join State as S on BB.sid=S.sid inner join City as C on BB.cid=C.cid where BB.bbid=@id",cn);
        da.SelectCommand.Parameters.AddWithValue("@id",b.bbid);
        dt = new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // fill mail Table
    public void mailtable(BAL b)
    {
        cmd = new SqlCommand();
        // Records one row for the donor in did with the bank's details. Status starts at 0, and
        // nothing is returned.
        cmd.CommandText = "insert into Donor_Mail (id,mbbname,mbbarea,mbbcity,mbbstate,mbbcontact,Status) values(@id,@nm,@area,@ct,@st,@no,@status)";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@id", b.did);
        cmd.Parameters.AddWithValue("@nm", b.mbbnm);
        cmd.Parameters.AddWithValue("@area", b.mbbarea);
        cmd.Parameters.AddWithValue("@ct", b.mbbct);
        cmd.Parameters.AddWithValue("@st", b.mbbst);
        cmd.Parameters.AddWithValue("@no", b.mbbno);
        cmd.Parameters.AddWithValue("@status", 0);
        cmd.Connection = cn;
        cn.Open();
        try
        {
            cmd.ExecuteNonQuery();
        }
        finally
        {
            cn.Close();
        }
    }

    // fill Donor_Mail
    public DataTable fillmail(BAL b)
    {
        // Returns the donor's rows whose Status is still false. mailtable inserts 0 and updatemail
        // can set true, so a row shows here from its insert until updatemail marks it.
        da = new SqlDataAdapter("select * from Donor_Mail where id=@id and Status=@status",cn);
        da.SelectCommand.Parameters.AddWithValue("@id",b.did);
        da.SelectCommand.Parameters.AddWithValue("@status", false);
        dt=new DataTable();
        cn.Open();
        try
        {
            da.Fill(dt);
        }
        finally
        {
            cn.Close();
        }
        return dt;
    }

    // update status
    public int updatemail(BAL b)
    {
        cmd = new SqlCommand();
        // Keyed by the row's mid, not by the donor id that mailtable and fillmail use.
        cmd.CommandText = "update Donor_Mail set Status=@status where mid=@id";
        cmd.CommandType = CommandType.Text;
        cmd.Parameters.AddWithValue("@status", b.mstatus);
        cmd.Parameters.AddWithValue("@id", b.mid);
        cmd.Connection = cn;
        cn.Open();
        try
        {
            return cmd.ExecuteNonQuery();
        }
        finally
        {
            cn.Close();
        }
    }
}
