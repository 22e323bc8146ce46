-- Stand-in schema of the Subiekt GT tables that the program (src/, src/Utils/gtU.cs) and the Sfera
-- stand-in read or write: only those tables and columns, names as the code gives them. The SQL Server
-- stand-in runs this file into each new database. Ids of documents, customers and addresses are
-- IDENTITY here; zst__Ewid takes the id the program gives (gtU.idNext).

-- Trade and warehouse documents (gtU.na.dokDocument, TableName.dok__Dokument).
CREATE TABLE dok__Dokument (
  dok_Id int IDENTITY(1,1) PRIMARY KEY,
  dok_Typ int NOT NULL,
  dok_Podtyp int NOT NULL DEFAULT 0,
  dok_RodzajNumeratora int NOT NULL DEFAULT 0,  -- VAT transaction kind joined to UdRodzajTransakcjiVAT
  dok_NrPelnyOryg varchar(30) NULL,
  dok_DataWyst datetime NULL,
  dok_Termin datetime NULL,
  dok_PlatTermin nvarchar(50) NULL,             -- shown as the subtitle
  dok_UwagiStopka nvarchar(500) NULL,
  dok_OdbiorcaId int NULL,                      -- kh_Id of the customer
  dok_IdDostawcy int NULL,                      -- dok_Id of the document a correction belongs to
  dok_IdMagazynu int NULL,                      -- mag_Id
  dok_NazwaWaluty varchar(3) NOT NULL DEFAULT 'PLN',
  dok_KursL decimal(10,4) NOT NULL DEFAULT 1,
  dok_WartNetto money NOT NULL DEFAULT 0,
  dok_WartBrutto money NOT NULL DEFAULT 0,
  dok_DoZaplaty money NOT NULL DEFAULT 0,
  dok_StatusKsieg int NOT NULL DEFAULT 0
);

-- Financial documents (cash, KP/KW).
CREATE TABLE nz__Finanse (
  nz_Id int IDENTITY(1,1) PRIMARY KEY,
  nz_Typ int NOT NULL,
  nz_NrPelny varchar(30) NULL,
  nz_DataPowst datetime NULL,
  nz_IdKontra int NULL,                         -- kh_Id
  nz_KwotaOderwana money NOT NULL DEFAULT 0,
  nz_FSymbol varchar(3) NOT NULL DEFAULT 'PLN'
);

-- Customers and their groups and features.
CREATE TABLE kh__Kontrahent (
  kh_Id int IDENTITY(1,1) PRIMARY KEY,
  kh_Symbol varchar(20) NOT NULL,
  kh_EMail varchar(255) NULL,
  kh_ZgodaMark bit NOT NULL DEFAULT 0,
  kh_IdGrupa int NULL                           -- grk_Id
);

CREATE TABLE sl_GrupaKh (
  grk_Id int PRIMARY KEY,
  grk_Nazwa nvarchar(50) NOT NULL
);

CREATE TABLE sl_CechaKh (
  ckh_Id int PRIMARY KEY,
  ckh_Nazwa nvarchar(50) NOT NULL
);

CREATE TABLE kh_CechaKh (
  ck_IdCecha int NOT NULL,                      -- ckh_Id
  ck_IdKhnt int NOT NULL,                       -- kh_Id
  PRIMARY KEY (ck_IdCecha, ck_IdKhnt)
);

-- Addresses (adr_TypAdresu 1: the customer's main address), their e-mails and phones.
CREATE TABLE adr__Ewid (
  adr_Id int IDENTITY(1,1) PRIMARY KEY,
  adr_IdObiektu int NOT NULL,
  adr_TypAdresu int NOT NULL DEFAULT 1,
  adr_NazwaPelna nvarchar(255) NULL,
  adr_Adres nvarchar(100) NULL,
  adr_Kod varchar(10) NULL,
  adr_Miejscowosc nvarchar(40) NULL,
  adr_NIP varchar(20) NULL,
  adr_Telefon varchar(35) NULL
);

CREATE TABLE adr_Email (
  am_Id int IDENTITY(1,1) PRIMARY KEY,
  am_IdAdres int NOT NULL,                      -- adr_Id
  am_Email varchar(255) NOT NULL,
  am_Podstawowy bit NOT NULL DEFAULT 0
);

CREATE TABLE tel__Ewid (
  tel_Id int IDENTITY(1,1) PRIMARY KEY,
  tel_IdAdresu int NOT NULL,                    -- adr_Id
  tel_Numer varchar(35) NOT NULL,
  tel_Rodzaj int NOT NULL DEFAULT 3,            -- 3: mobile
  tel_Faks bit NOT NULL DEFAULT 0,
  tel_Podstawowy bit NOT NULL DEFAULT 0
);

-- Staff: their groups and features.
CREATE TABLE sl_GrupaPrac (
  grp_Id int PRIMARY KEY,
  grp_Nazwa nvarchar(50) NOT NULL
);

CREATE TABLE sl_CechaPr (
  cpr_Id int PRIMARY KEY,
  cpr_Nazwa nvarchar(50) NOT NULL
);

-- Warehouses.
CREATE TABLE sl_Magazyn (
  mag_Id int PRIMARY KEY,
  mag_Symbol varchar(3) NOT NULL,
  mag_Nazwa nvarchar(50) NOT NULL
);

-- Subiekt's users (operators); uz_Status 1: active.
CREATE TABLE pd_Uzytkownik (
  uz_Id int PRIMARY KEY,
  uz_Identyfikator varchar(20) NOT NULL,
  uz_Nazwisko nvarchar(51) NULL,
  uz_Imie nvarchar(31) NULL,
  uz_Haslo varchar(255) NULL,
  uz_Status int NOT NULL DEFAULT 1
);

-- The company (podmiot) the database belongs to: Subiekt.PodmiotNazwa.
CREATE TABLE pd_Podmiot (
  pd_Id int PRIMARY KEY,
  pd_Nazwa nvarchar(255) NOT NULL,
  pd_NIP varchar(20) NULL
);

-- Own reports (zestawienia); the program keeps a row of type 99.
CREATE TABLE zst__Ewid (
  zst_Id int PRIMARY KEY,
  zst_Nazwa nvarchar(100) NULL,
  zst_Opis nvarchar(255) NULL,
  zst_Typ int NULL,
  zst_ProgFlagi int NULL,
  zst_User int NULL,
  zst_Tresc nvarchar(4000) NULL
);

-- Attachments of documents (the library): bib_Typ is the file extension.
CREATE TABLE bib_Dokument (
  bib_Id int IDENTITY(1,1) PRIMARY KEY,
  bib_TypObiektu int NOT NULL,
  bib_IdObiektu int NOT NULL,
  bib_Nazwa nvarchar(255) NOT NULL,
  bib_Typ varchar(10) NOT NULL,
  bib_Dane varbinary(max) NULL
);

-- Print patterns, and the pattern chosen per document type and workstation ('' or NULL: any).
CREATE TABLE wy_Wzorzec (
  wzw_Id int PRIMARY KEY,
  wzw_Typ int NOT NULL,                         -- the pattern type (UdWzorzecTyp)
  wzw_Nazwa nvarchar(100) NOT NULL
);

CREATE TABLE wy_WzorzecDomyslny (
  wzd_Id int IDENTITY(1,1) PRIMARY KEY,
  wzd_TypDokumentu int NOT NULL,                -- the pattern type (UdWzorzecTyp)
  wzd_Stanowisko varchar(50) NULL,              -- the machine name
  wzd_IdWzorca int NOT NULL                     -- wzw_Id
);
