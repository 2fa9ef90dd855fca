-- Data generation for database Customer, run by DatabaseSetup after the schema is deployed.
INSERT INTO Customer VALUES ('G01', 'Meera'), ('G02', 'Arjun');
