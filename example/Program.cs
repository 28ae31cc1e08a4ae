using System;
using System.Data;

// A blood bank registers, the admin approves it, the bank stocks a blood group,
// and a search lists the banks holding that group: DAL called as the site's pages call it.
class Program
{
    static void Main()
    {
        DAL dal = new DAL();
        BAL bank = new BAL
        {
            bnm = "City Blood Bank", bcnm = "R. Shah", bsid = 1, bcid = 1, barea = "Navrangpura",
            bno = "9800000001", beid = "citybank@example.com", bpass = "secret", status = false
        };
        if (dal.findemailbb(bank) == 0)
            dal.insertbb(bank);
        Print("Pending blood banks", dal.selectdata3(), "bbid", "Name", "Area", "CName", "SName");

        bank.id = dal.findbbid(bank);
        bank.status = true;
        dal.updateuser(bank);
        Print("Approved blood banks", dal.selectdata2(), "bbid", "Name", "EId");

        bank.stbbid = bank.id;
        bank.stbgid = 1;
        bank.stcount = 12;
        if (dal.check(bank).Rows.Count == 0)
            dal.insertstock(bank);
        Print("Stock of " + bank.bnm, dal.fillgrid(bank), "Blood_Group", "stock_count");

        BAL search = new BAL { pbgid = 1 };
        Print("Blood banks holding A+", dal.fillbbgrid(search), "Name", "EId", "Blood_Group", "stock_count");
    }

    static void Print(string title, DataTable table, params string[] columns)
    {
        Console.WriteLine(title + ":");
        foreach (DataRow row in table.Rows)
            Console.WriteLine("  " + string.Join(" | ", Array.ConvertAll(columns, c => row[c].ToString())));
    }
}
