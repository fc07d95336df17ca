-- RenteNex database: one table per entity of DataEntities, created by DbUpdater when missing.
CREATE TABLE IF NOT EXISTS "User" (UserId integer PRIMARY KEY AUTOINCREMENT, Login nvarchar, Password nvarchar,
    FirstName nvarchar, LastName nvarchar, IsAdmin bit NOT NULL, IsActive bit NOT NULL);
CREATE TABLE IF NOT EXISTS License (LicenseId integer PRIMARY KEY AUTOINCREMENT, "Key" nvarchar);
CREATE TABLE IF NOT EXISTS Config (ConfigurationId integer PRIMARY KEY AUTOINCREMENT, Workshop nvarchar, Street nvarchar,
    City nvarchar, Postal nvarchar, NIP nvarchar);
CREATE TABLE IF NOT EXISTS Client (ClientId integer PRIMARY KEY AUTOINCREMENT, Name nvarchar, Street nvarchar, City nvarchar,
    Postal nvarchar, Phone nvarchar, Email nvarchar, Note nvarchar, IsFirm bit NOT NULL, Identifier nvarchar);
CREATE TABLE IF NOT EXISTS Vehicle (VehicleId integer PRIMARY KEY AUTOINCREMENT, ClientId int NOT NULL REFERENCES Client,
    Number nvarchar, VIN nvarchar, Producer nvarchar, Model nvarchar, BuildYear int NOT NULL, Mileage int NOT NULL,
    EngineSize int NOT NULL);
CREATE TABLE IF NOT EXISTS Warehouse (WarehouseId integer PRIMARY KEY AUTOINCREMENT, Name nvarchar, NIP nvarchar,
    Street nvarchar, City nvarchar, Postal nvarchar);
CREATE TABLE IF NOT EXISTS Part (PartId integer PRIMARY KEY AUTOINCREMENT, Name nvarchar,
    WarehouseId int NOT NULL REFERENCES Warehouse, Quantity int NOT NULL, VatRate int NOT NULL, Net decimal NOT NULL,
    Gross decimal NOT NULL, WarehouseNet decimal NOT NULL, WarehouseGross decimal NOT NULL);
CREATE TABLE IF NOT EXISTS Service (ServiceId integer PRIMARY KEY AUTOINCREMENT, Name nvarchar, VatRate int NOT NULL,
    Net decimal NOT NULL, Gross decimal NOT NULL);
CREATE TABLE IF NOT EXISTS Repair (RepairId integer PRIMARY KEY AUTOINCREMENT, VehicleId int NOT NULL REFERENCES Vehicle,
    Received datetime, IsSimulation bit NOT NULL, SimulationDate datetime, Net decimal NOT NULL, Gross decimal NOT NULL);
CREATE TABLE IF NOT EXISTS RepairParts (RepairPartsId integer PRIMARY KEY AUTOINCREMENT,
    RepairId int NOT NULL REFERENCES Repair ON DELETE CASCADE, PartId int NOT NULL REFERENCES Part);
CREATE TABLE IF NOT EXISTS RepairServices (RepairServicesId integer PRIMARY KEY AUTOINCREMENT,
    RepairId int NOT NULL REFERENCES Repair ON DELETE CASCADE, ServiceId int NOT NULL REFERENCES Service,
    Quantity int NOT NULL);
CREATE TABLE IF NOT EXISTS RepairUsers (RepairUsersId integer PRIMARY KEY AUTOINCREMENT,
    RepairId int NOT NULL REFERENCES Repair ON DELETE CASCADE, UserId int NOT NULL REFERENCES "User");
CREATE TABLE IF NOT EXISTS Invoice (InvoiceId integer PRIMARY KEY AUTOINCREMENT, ClientId int NOT NULL REFERENCES Client,
    Number nvarchar, Issued datetime NOT NULL, Delivered datetime NOT NULL, Payment datetime NOT NULL,
    Net decimal NOT NULL, VAT decimal NOT NULL, Gross decimal NOT NULL, GUID uniqueidentifier NOT NULL);
CREATE TABLE IF NOT EXISTS InvoiceItems (InvoiceItemsId integer PRIMARY KEY AUTOINCREMENT,
    InvoiceId int NOT NULL REFERENCES Invoice ON DELETE CASCADE, Title nvarchar, Quantity int NOT NULL, VatRate int,
    Net decimal NOT NULL, VAT decimal NOT NULL, Gross decimal NOT NULL, TotalNet decimal NOT NULL);
CREATE TABLE IF NOT EXISTS Appointment (AppointmentId integer PRIMARY KEY AUTOINCREMENT, Start datetime NOT NULL,
    Subject nvarchar, Note nvarchar, Client nvarchar);
