-- The documents' passwords: one row per document, its file name and its password.
CREATE TABLE IF NOT EXISTS KQ0P0DOK (DOKNAMN VARCHAR(255), LOSENORD VARCHAR(255));
