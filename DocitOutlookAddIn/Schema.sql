-- Docit's tables: the columns that the add-in reads and writes.
CREATE TABLE IF NOT EXISTS Users (UserNum int PRIMARY KEY, UserName text, Password text, UserType int, UserPermits text, Name text, Family text);
CREATE TABLE IF NOT EXISTS Cards (C_NUM int PRIMARY KEY, CardName text, UsersList text);
CREATE TABLE IF NOT EXISTS CardFiles (C_NUM int, FileNum int, FileRefNum text, FileName text, PRIMARY KEY (C_NUM, FileNum));
CREATE TABLE IF NOT EXISTS FilesFolders (C_NUM int, FileNum int, FolderPath text, Description text, Color text, OrderNum int);
CREATE TABLE IF NOT EXISTS Docs (RecNum serial PRIMARY KEY, DocNum int, C_NUM int, FileNum int, FilePath text, FileName text, FileType text,
  AttachDate timestamp, UserNum int, Description text, ArchYear int, ArchMonth int, DocStatus int, UsersAccessList text);
CREATE TABLE IF NOT EXISTS DocAccessHistory (UserNum int, DocNum int, Action int, ActionDate timestamp);
CREATE TABLE IF NOT EXISTS Kind_DocStatus (Code int PRIMARY KEY, Name text);
