-- Database TestData, read by UnitTest1's data-driven tests: quantity, unit price, expected cost.
CREATE TABLE TestProductData (Quantity int, UnitPrice int, ExpectedCost int);
INSERT INTO TestProductData VALUES (10, 20, 200), (3, 7, 21), (0, 5, 0);
-- Customers that TestCustomerInsert adds to database Customer; no other test uses these codes.
CREATE TABLE Customer (CustomerCode nvarchar(10), CustomerName nvarchar(50));
INSERT INTO Customer VALUES ('C101', 'Asha'), ('C102', 'Vikram'), ('C102', 'Kavya');
