-- Database SimWebLink (SQL Server): the archive of measurements, the log and the parameters.
CREATE TABLE [dbo].[archive] (
    [id_archive] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [identifier] nvarchar(max) NULL,
    [configuration] nvarchar(max) NULL,
    [data] nvarchar(max) NULL
);
CREATE TABLE [dbo].[log] (
    [type] nvarchar(max) NULL,
    [description] nvarchar(max) NULL
);
CREATE TABLE [dbo].[parameter] (
    [identifier] nvarchar(max) NULL,
    [value] nvarchar(max) NULL
);
