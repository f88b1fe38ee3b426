-- A few rows to try the add-in with: a user (dana, password 1234), two cards with files, the document statuses.
INSERT INTO Users (UserNum, UserName, Password, UserType, UserPermits, Name, Family) VALUES (1, 'dana', '1234', 1, '', 'Dana', 'Levi') ON CONFLICT DO NOTHING;
INSERT INTO Cards (C_NUM, CardName, UsersList) VALUES (1, 'Alpha', '1'), (2, 'Beta', '1') ON CONFLICT DO NOTHING;
INSERT INTO CardFiles (C_NUM, FileNum, FileRefNum, FileName) VALUES (1, 1, 'A-01', 'Contracts'), (1, 2, 'A-02', 'Invoices'), (2, 1, 'B-01', 'Letters') ON CONFLICT DO NOTHING;
INSERT INTO Kind_DocStatus (Code, Name) VALUES (0, 'חדש'), (1, 'בטיפול'), (2, 'טופל') ON CONFLICT DO NOTHING;
