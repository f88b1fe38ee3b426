-- SQL Server stand-in: T-SQL joins strings with '+'.
DO $$ BEGIN
  CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
EXCEPTION WHEN duplicate_function THEN NULL;
END $$;
