-- Schema of the blood bank database, in the SQL that SQLite runs, with its seed rows.
create table BloodGroup (bgid integer primary key, Blood_Group varchar(5) not null);
create table State (sid integer primary key, SName varchar(50) not null);
create table City (cid integer primary key, CName varchar(50) not null, sid int not null references State (sid));

create table donor_reg (id integer primary key, Donor_name varchar(50), Gender varchar(10), DOB date,
    bgid int references BloodGroup (bgid), sid int references State (sid), cid int references City (cid),
    Area varchar(50), Mo_No varchar(15), Email_Id varchar(50), Password varchar(50), approve bit);
create table hospital (hid integer primary key, hname varchar(50), address varchar(100),
    sid int references State (sid), cid int references City (cid), c_person varchar(50), number varchar(15),
    email varchar(50), pwd varchar(50), website varchar(50), status bit not null default 0);
create table patient (pid integer primary key, pname varchar(50), age varchar(5), gender varchar(10),
    bgid int references BloodGroup (bgid), pd varchar(200), MoNo varchar(15), msg varchar(500),
    hid int references hospital (hid));
create table BBRegistration (bbid integer primary key, Name varchar(50), P_Name varchar(50),
    sid int references State (sid), cid int references City (cid), Area varchar(50), C_No varchar(15),
    EId varchar(50), Pass varchar(50), status bit);
create table stock (stid integer primary key, bgid int references BloodGroup (bgid),
    bbid int references BBRegistration (bbid), stock_count int);
create table FeedBack (fid integer primary key, Name varchar(50), Email varchar(50), Message varchar(500));
create table admin (aid integer primary key, Email varchar(50), pwd varchar(50));
create table Donor_Mail (mid integer primary key, id int references donor_reg (id), mbbname varchar(50),
    mbbarea varchar(50), mbbcity varchar(50), mbbstate varchar(50), mbbcontact varchar(15), Status bit);

insert into BloodGroup (Blood_Group) values ('A+'), ('A-'), ('B+'), ('B-'), ('AB+'), ('AB-'), ('O+'), ('O-');
insert into State (SName) values ('Gujarat'), ('Maharashtra'), ('Rajasthan');
insert into City (CName, sid) values ('Ahmedabad', 1), ('Surat', 1), ('Vadodara', 1),
    ('Mumbai', 2), ('Pune', 2), ('Nagpur', 2), ('Jaipur', 3), ('Jodhpur', 3), ('Udaipur', 3);
