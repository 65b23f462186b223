-- A DBA's script for a run by hand: the tables of GarvaVanPiping.sqlite as the program creates them, and the
-- catalogue rows the pipe jobs read (no screen of the program adds dimensions, materials, connection types or systems).
-- mkdir -p GarvaVanDb && sqlite3 GarvaVanDb/GarvaVanPiping.sqlite < src/Model/Context/catalogue.sql
CREATE TABLE IF NOT EXISTS "Block" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Name" nvarchar NULL, "Data" blob NULL, "MaterialID" int NULL, "DimensionID" int NULL, "BlockTypeID" int NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL, "PressureNominaleID" int NULL, "StandardID" int NULL);
CREATE TABLE IF NOT EXISTS "BlockType" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Name" nvarchar NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL);
CREATE TABLE IF NOT EXISTS "CompanyCode" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Name" nvarchar NULL, "Email" nvarchar NULL);
CREATE TABLE IF NOT EXISTS "ChamferSystem" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "CompanyID" int NOT NULL, "SystemID" int NOT NULL);
CREATE TABLE IF NOT EXISTS "PipeSystem" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Name" nvarchar NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL, "FluidDensity" float NULL, "SpoolCode" nvarchar NULL);
CREATE TABLE IF NOT EXISTS "PipeSubSystem" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "PipeSystemID" int NOT NULL, "Name" nvarchar NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL);
CREATE TABLE IF NOT EXISTS "Spool" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "ProjectID" int NOT NULL, "SystemID" int NOT NULL, "Number" int NOT NULL, "ProductionType" nvarchar NULL, "BlockNumber" int NOT NULL, "Label" nvarchar NULL);
CREATE TABLE IF NOT EXISTS "npProject" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Name" nvarchar NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL, "BlockPositions" nvarchar NULL, "Code" nvarchar NULL);
CREATE TABLE IF NOT EXISTS "PipingFrame" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Number" int NOT NULL, "Position" float NOT NULL, "ProjectID" int NOT NULL);
CREATE TABLE IF NOT EXISTS "Channel" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Width" int NOT NULL, "Height" int NOT NULL, "MaterialID" int NOT NULL, "Type" nvarchar NULL, "Isolation" float NOT NULL, "Radius" float NOT NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL, "Thickness" float NULL);
CREATE TABLE IF NOT EXISTS "HousingMaterial" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Name" nvarchar NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL, "Abbreviation" nvarchar NULL, "Density" float NULL);
CREATE TABLE IF NOT EXISTS "Flange" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "D" float NOT NULL, "k" float NOT NULL, "d5" float NOT NULL, "d2" float NOT NULL, "BoltNumber" int NOT NULL, "b" float NOT NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL, "DimensionID" int NOT NULL, "MaterialID" int NOT NULL, "StandardID" int NOT NULL, "pnID" int NOT NULL, "ConnTypeID" int NOT NULL, "Z" float NULL, "L" float NULL);
CREATE TABLE IF NOT EXISTS "ConnectionType" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Name" nvarchar NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL);
CREATE TABLE IF NOT EXISTS "ImperialPipe" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "LayerName" nvarchar NULL, "OuterDiameter" float NOT NULL, "Thickness" float NOT NULL, "InnerDiameter" float NOT NULL, "InsulationThickness" float NOT NULL, "Bend90Rad" float NULL, "Bend45Rad" float NULL, "Standard" nvarchar NULL, "ElbowType" int NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL, "ImperialDimensionID" int NOT NULL, "MaterialID" int NOT NULL, "PressureNominaleID" int NULL, "ConnTypeID" int NULL);
CREATE TABLE IF NOT EXISTS "ImperialDimension" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Name" nvarchar NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL);
CREATE TABLE IF NOT EXISTS "PressureNominale" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Name" nvarchar NULL, "ShowTo" int NOT NULL, "AddedBy" int NOT NULL);
CREATE TABLE IF NOT EXISTS "InnerFlange" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "d2" float NOT NULL, "d4" float NOT NULL, "h3" float NOT NULL, "h1" float NOT NULL, "DimensionID" int NOT NULL, "StandardID" int NOT NULL, "PressureNominaleID" int NULL, "AddedBy" int NULL, "ShowTo" int NULL, "MaterialID" int NULL);
CREATE TABLE IF NOT EXISTS "Dimension" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Name" nvarchar NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL);
CREATE TABLE IF NOT EXISTS "Pipe" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "LayerName" nvarchar NULL, "OuterDiameter" float NOT NULL, "Thickness" float NOT NULL, "InnerDiameter" float NOT NULL, "InsulationThickness" float NOT NULL, "Bend90Rad" float NULL, "Bend45Rad" float NULL, "Block90Name" nvarchar NULL, "Block45Name" nvarchar NULL, "Weight" float NULL, "Standard" nvarchar NULL, "ElbowType" int NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL, "DimensionID" int NOT NULL, "MaterialID" int NOT NULL, "ConnTypeID" int NULL, "PressureNominaleID" int NULL);
CREATE TABLE IF NOT EXISTS "ShoreConnectionFlange" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "DimensionID" int NOT NULL, "StandardID" int NOT NULL, "pnID" int NOT NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL, "ConnTypeID" int NOT NULL, "D" float NOT NULL, "D1" float NOT NULL, "K" float NOT NULL, "A" float NOT NULL, "boltD" float NOT NULL, "boltN" int NOT NULL, "MaterialID" int NOT NULL);
CREATE TABLE IF NOT EXISTS "Standard" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Name" nvarchar NULL, "ShowTo" int NOT NULL, "AddedBy" int NOT NULL);
CREATE TABLE IF NOT EXISTS "SquareFlange" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "D" float NOT NULL, "L" float NOT NULL, "f" float NOT NULL, "DimensionID" int NOT NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL, "MaterialID" int NOT NULL, "StandardID" int NOT NULL, "pnID" int NOT NULL, "InnerDiameter" float NOT NULL, "K" float NOT NULL, "ConnTypeID" int NOT NULL, "b" float NOT NULL);
CREATE TABLE IF NOT EXISTS "ThruhullFlange" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "DimensionID" int NOT NULL, "MaterialID" int NOT NULL, "StandardID" int NOT NULL, "pnID" int NOT NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL, "ConnTypeID" int NOT NULL, "fiB" float NOT NULL, "H" float NOT NULL, "C" float NOT NULL, "fiQ" float NOT NULL, "fiR" float NOT NULL, "SW" float NOT NULL);
CREATE TABLE IF NOT EXISTS "Valve" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Name" nvarchar NULL, "Data" blob NULL, "Model" nvarchar NULL, "Type" int NULL, "ConnectionType" int NOT NULL, "BodyMaterial" int NOT NULL, "Brand" int NOT NULL, "Dimension" int NOT NULL, "SeatMaterial" int NULL, "StemSpindleMaterial" int NULL, "BallMaterial" int NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL, "StandardID" int NULL, "PressureNominaleID" int NULL);
CREATE TABLE IF NOT EXISTS "Brand" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Name" nvarchar NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL);
CREATE TABLE IF NOT EXISTS "ValveType" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Name" nvarchar NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL);
CREATE TABLE IF NOT EXISTS "RoxtecPenetration" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Name" nvarchar NULL, "Size" nvarchar NULL, "ModuleSpace" nvarchar NULL, "MaterialID" int NOT NULL, "Data" blob NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL);
CREATE TABLE IF NOT EXISTS "EventCounter" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "CompanyID" int NOT NULL, "Counter" float NOT NULL, "LastEdit" datetime NOT NULL, "Event" nvarchar NULL);
CREATE TABLE IF NOT EXISTS "Hose" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "TypeID" int NOT NULL, "InternalDiameter" float NOT NULL, "ExternalDiameter" float NOT NULL, "Weight" float NOT NULL, "MaxPressure" float NOT NULL, "BedingRadius" float NOT NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL);
CREATE TABLE IF NOT EXISTS "HoseType" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Name" nvarchar NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL, "Code" nvarchar NULL);
CREATE TABLE IF NOT EXISTS "npFeedback" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Email" nvarchar NULL, "Message" nvarchar NULL, "CompanyID" int NOT NULL, "LicenseDuration" int NOT NULL, "CreateDate" datetime NULL);
CREATE TABLE IF NOT EXISTS "Penetration" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "Width" float NOT NULL, "Height" float NOT NULL, "Thickness" float NOT NULL, "PenLength" float NOT NULL, "Material" nvarchar NULL, "Radius" float NOT NULL, "PenType" nvarchar NULL, "AddedBy" int NOT NULL, "ShowTo" int NOT NULL);
CREATE TABLE IF NOT EXISTS "PurchaseCode" ("ID" INTEGER PRIMARY KEY AUTOINCREMENT, "ObjectName" nvarchar NULL, "Code" nvarchar NULL, "CompanyID" int NOT NULL);
-- Catalogue rows for the pipe jobs (npMakePipe, npDrawPipe, npEditPipe, ...).
-- ShowTo/AddedBy 1 = the shared catalogue, seen by every company. Densities in kg/m3 (npCalculatePipeWeightCenter;
-- Ballast's fluid is sea water).
INSERT INTO CompanyCode (ID, Name) VALUES (1, 'Shared');
INSERT INTO PipeSystem (ID, Name, AddedBy, ShowTo, FluidDensity) VALUES (1, 'Ballast', 1, 1, 1025);
INSERT INTO Standard (ID, Name, AddedBy, ShowTo) VALUES (1, 'EN 10220', 1, 1);
-- The forms' lists start with a 'Not Defined' row (repoDimension.GetObjects needs it).
INSERT INTO Dimension (ID, Name, AddedBy, ShowTo) VALUES (1, 'Not Defined', 1, 1), (2, 'DN50', 1, 1), (3, 'DN65', 1, 1);
INSERT INTO HousingMaterial (ID, Name, AddedBy, ShowTo, Density) VALUES (1, 'Not Defined', 1, 1, NULL), (2, 'ST', 1, 1, 7850), (3, 'CU', 1, 1, 8940);
INSERT INTO ConnectionType (ID, Name, AddedBy, ShowTo) VALUES (1, 'Not Defined', 1, 1), (2, 'Welded', 1, 1), (3, 'Flanged', 1, 1);
-- Pipe layer names are DIM_MAT; the program names the layer DIM_MAT_ODxWT (e.g. DN50_ST_60.3x2.9).
INSERT INTO Pipe (ID, LayerName, OuterDiameter, Thickness, InnerDiameter, InsulationThickness, Bend90Rad, Bend45Rad, ElbowType, Standard, DimensionID, MaterialID, ConnTypeID, AddedBy, ShowTo)
VALUES (1, 'DN50_ST', 60.3, 2.9, 54.5, 0, 76, 76, 1, 'EN 10220', 2, 2, 2, 1, 1),
       (2, 'DN65_CU', 76.1, 2, 72.1, 0, 95, 95, 1, 'EN 10220', 3, 3, 3, 1, 1);
-- npContinuePipe's Two45Elbow option offsets by the extension of socket elbows (Pipe.ElbowType 2 or 3; with
-- ElbowType 1 the offset is 0 and the option fails), so a run for it needs such a pipe, e.g. DN20 PPR (OD 25,
-- bend radius 25):
INSERT INTO Dimension (ID, Name, AddedBy, ShowTo) VALUES (4, 'DN20', 1, 1);
INSERT INTO HousingMaterial (ID, Name, AddedBy, ShowTo, Density) VALUES (4, 'PPR', 1, 1, 909);
INSERT INTO Pipe (ID, LayerName, OuterDiameter, Thickness, InnerDiameter, InsulationThickness, Bend90Rad, Bend45Rad, ElbowType, Standard, DimensionID, MaterialID, ConnTypeID, AddedBy, ShowTo)
VALUES (4, 'DN20_PPR', 25, 4.2, 16.6, 0, 25, 25, 2, 'EN 10220', 4, 4, 2, 1, 1);
-- No screen adds valve types or fitting (block) types either; the library's valves and fittings refer to them
-- (npAddValveToLibrary, npAddComponentToLibrary). The reducer lookup names the fixed type ID 9.
INSERT INTO ValveType (ID, Name, AddedBy, ShowTo) VALUES (1, 'Ball', 1, 1);
INSERT INTO BlockType (ID, Name, AddedBy, ShowTo) VALUES (1, 'Not Defined', 1, 1), (2, 'End Cap', 1, 1), (9, 'Reducer', 1, 1);
